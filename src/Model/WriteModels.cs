/*
 * Builds the 40-byte packets written to a driver over NFC, and decides beforehand whether such a
 * write may go ahead. A caller fills a WriteNFCModel with the entered currents, voltages and curve
 * choice, the full-scale Imax, the expected catalog id, StaticConfigData read from the device, and
 * either TuneData or MdcBuff0 as the source of bytes the packet carries over unchanged.
 * IsWriteAllowed or IsLuminairesAllowed returns a WriteCheckModel holding a flag and a message.
 * GetNFCWritePacket or GetNFCLuminairesPacket then scales each value to an integer, places its low
 * two bytes at addresses from ProjectConstants, fills the carried-over bytes and ends with a
 * checksum.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriVan.Constants;
using ObriVan.Resources;

namespace ObriVan.Model
{
    /// <summary>
    /// Result of a write check; Message stays null whenever IsAllowed is true.
    /// </summary>
    public class WriteCheckModel
    {
        public string Message { get; set; }
        public bool IsAllowed { get; set; }
    }
    public class WriteNFCModel
    {
        /// <summary>
        /// Only ConfigList and StaticConfigData start as empty lists. TuneData and MdcBuff0 start
        /// null, so the packet builders throw NullReferenceException if both are still null when
        /// the carried-over bytes are copied.
        /// </summary>
        public WriteNFCModel()
        {
            ConfigList = new List<configurable_item_per_driver>();
            StaticConfigData = new List<byte>();
        }
        public List<configurable_item_per_driver> ConfigList { get; set; }
        public bllst_catalog_list CurrentDriverData { get; set; }
        public int MDCProtocol { get; set; }
        public int DriverCatId { get; set; }
        public double OutputCurrentValue { get; set; }
        public double DimmingCurrent { get; set; }
        /// <summary>
        /// Full-scale current: both current fields are sent as a fraction of Imax times 65535. A
        /// zero Imax makes that conversion throw OverflowException, because the quotient is then
        /// infinite or NaN.
        /// </summary>
        public double Imax { get; set; }
        public string DimmingCurveSelection { get; set; }
        public double FullBrightVoltage { get; set; }
        public double MinDimControlVoltage { get; set; }
        public double DimToOffControlVoltage { get; set; }
        /// <summary>
        /// When set, its entries sit four positions below the packet bytes they fill (entry 0 goes
        /// to packet byte 4), so it needs at least 34 entries. MdcBuff0 is indexed at the same
        /// positions as the packet and needs at least 38.
        /// </summary>
        public List<byte> TuneData { get; set; }
        public List<byte> MdcBuff0 { get; set; }

        /// <summary>
        /// These bounds are read only by IsWriteAllowed; IsLuminairesAllowed compares against Imax
        /// instead.
        /// </summary>
        public double MaxOutputCurrent { get; set; }
        public double MinOutputCurrent { get; set; }
        /// <summary>
        /// Scales the current into 0–65535 of Imax. Convert.ToInt32 rounds half to even, so 0.5
        /// with Imax 1.0 gives 32767.5 → 32768 (0x8000), whose first two bytes on little-endian
        /// hardware are 0x00, 0x80. Callers keep only bytes 0 and 1.
        /// </summary>
        public byte[] GetOutputCurrentInBytes()
        {
            return BitConverter.GetBytes(Convert.ToInt32(OutputCurrentValue / Imax * 65535));
        }

        /// <summary>
        /// Builds an eight-character binary string, with index 0 as the most significant bit, and
        /// parses it in base 2. Linear sets index 4 (value 8), soft start gives 16, and log curves
        /// 1–7 add 1–7 to 8, giving 9–15; LOG_3, for example, is "00001011" = 11. A selection
        /// matching no resource string, including null, gives 0.
        /// </summary>
        public byte[] GetDimmingCurveInBytes()
        {
            char[] binaryChars = { '0','0','0','0','0','0','0','0'};
            if (AppResources.LINEAR_CURVE.Equals(DimmingCurveSelection))
            {
                binaryChars[4] = '1'; 
            }else if (AppResources.SOFT_START_CURVE.Equals(DimmingCurveSelection)){
                binaryChars[3] = '1';
            }
            else if (AppResources.LOG_1_CURVE.Equals(DimmingCurveSelection))
            {
                binaryChars[4] = '1';
                binaryChars[7] = '1';
            }
            else if (AppResources.LOG_2_CURVE.Equals(DimmingCurveSelection))
            {
                binaryChars[4] = '1';
                binaryChars[6] = '1';
            }
            else if (AppResources.LOG_3_CURVE.Equals(DimmingCurveSelection))
            {
                binaryChars[4] = '1';
                binaryChars[6] = '1';
                binaryChars[7] = '1';
            }
            else if (AppResources.LOG_4_CURVE.Equals(DimmingCurveSelection))
            {
                binaryChars[4] = '1';
                binaryChars[5] = '1';
            }else if (AppResources.LOG_5_CURVE.Equals(DimmingCurveSelection))
            {
                binaryChars[4] = '1';
                binaryChars[5] = '1';
                binaryChars[7] = '1';
            }else if (AppResources.LOG_6_CURVE.Equals(DimmingCurveSelection))
            {
                binaryChars[4] = '1';
                binaryChars[5] = '1';
                binaryChars[6] = '1';
            }else if (AppResources.LOG_7_CURVE.Equals(DimmingCurveSelection))
            {
                binaryChars[4] = '1';
                binaryChars[5] = '1';
                binaryChars[6] = '1';
                binaryChars[7] = '1';
            }
            return BitConverter.GetBytes(Convert.ToInt32(new string(binaryChars)
      , 2));
        }
        /// <summary>
        /// Voltages are sent as thousandths: 9.5 becomes 9500 (0x251C), stored as 0x1C, 0x25 on
        /// little-endian hardware. Convert.ToInt32 rounds half to even, and only the first two
        /// bytes are copied into a packet.
        /// </summary>
        public byte[] GetFullBrightVoltageInBytes()
        {
            return BitConverter.GetBytes(Convert.ToInt32(FullBrightVoltage *1000));

        }
        public byte[] GetMinDimControlVoltageInBytes()
        {
            return BitConverter.GetBytes(Convert.ToInt32(MinDimControlVoltage * 1000));
        }

        public byte[] GetDimToOffControlVoltageInBytes()
        {
            return BitConverter.GetBytes(Convert.ToInt32(DimToOffControlVoltage * 1000));
        }
        /// <summary>
        /// Same scaling as the output current, with Math.Round applied first. Both round half to
        /// even, so equal inputs give the same result as GetOutputCurrentInBytes.
        /// </summary>
        public byte[] GetDimmingLevelcurrentInBytes()
        {
            return BitConverter.GetBytes(Convert.ToInt32(Math.Round(DimmingCurrent / Imax * 65535)));
        }

        /// <summary>
        /// Bytes read from the device. The write checks take the catalog id and MDC revision from
        /// it at ProjectConstants addresses, so it must be long enough to reach those indexes.
        /// </summary>
        public List<byte> StaticConfigData { get; set; }

        /// <summary>
        /// Adds every byte into a byte, which wraps modulo 256 in the default unchecked context;
        /// for example, 0x27 + 0x05 + 0xF0 = 0x11C is returned as 0x1C. The packet builders call it
        /// on the whole buffer while bytes 38 and 39 are still zero, so in effect it sums bytes
        /// 0–37.
        /// </summary>
        public byte CalculateChecksum(byte[] data)
        {
            byte sum=0;
            int sum1=0;
            foreach (byte buffer in data)
            {
                sum += buffer;
                sum1 += buffer;
            }
            BitConverter.GetBytes(sum1);
            return sum;
        }

        public byte[] GetNFCWritePacket()
        {

            // Bytes 0–3 are a fixed header, and byte 39 is never assigned, so it stays zero.
            byte[] nfcWriteBuff = new byte[40];
            nfcWriteBuff[0] = 0x27;
            nfcWriteBuff[1] = 0x05;
            nfcWriteBuff[2] = 0x00;
            nfcWriteBuff[3] = 0x00;
            // Only the low byte of the curve code is used; it holds every value from 0 to 16 that
            // the code can produce.
            nfcWriteBuff[ProjectConstants.MDC__BUFF_0_DIMMING_CURVE_ADDRESS_1] = GetDimmingCurveInBytes()[0];
            byte[] outputCurrentVal = GetOutputCurrentInBytes();
            nfcWriteBuff[ProjectConstants.MDC_BUFF_0_OUTPUT_CURRENT_ADDRESS_1] = outputCurrentVal[0];
            nfcWriteBuff[ProjectConstants.MDC_BUFF_0_OUTPUT_CURRENT_ADDRESS_2] = outputCurrentVal[1];
            byte[] dimmingLevelcurrent = GetDimmingLevelcurrentInBytes();
            nfcWriteBuff[ProjectConstants.MDC_BUFF_0_DIM_CURRENT_ADDRESS_1] = dimmingLevelcurrent[0];
            nfcWriteBuff[ProjectConstants.MDC_BUFF_0_DIM_CURRENT_ADDRESS_2] = dimmingLevelcurrent[1];
            byte[] fullBrightVoltage = GetFullBrightVoltageInBytes();
            nfcWriteBuff[ProjectConstants.MDC_BUFF_0_FULL_BRIGHT_CONTROL_VOLTAGE_ADDRESS_1] = fullBrightVoltage[0];
            nfcWriteBuff[ProjectConstants.MDC_BUFF_0_FULL_BRIGHT_CONTROL_VOLTAGE_ADDRESS_2] = fullBrightVoltage[1];
            byte[] minDimControlVoltage = GetMinDimControlVoltageInBytes();
            nfcWriteBuff[ProjectConstants.MDC_BUFF_0_MIN_DIM_CONTROL_VOLTAGE_ADDRESS_1] = minDimControlVoltage[0];
            nfcWriteBuff[ProjectConstants.MDC_BUFF_0_MIN_DIM_CONTROL_VOLTAGE_ADDRESS_2] = minDimControlVoltage[1];
            byte[] dimToOffControlVoltage = GetDimToOffControlVoltageInBytes();
            nfcWriteBuff[ProjectConstants.MDC_BUFF_0_DIM_OFF_CONTROL_VOLTAGE_ADDRESS_1] = dimToOffControlVoltage[0];
            nfcWriteBuff[ProjectConstants.MDC_BUFF_0_DIM_OFF_CONTROL_VOLTAGE_ADDRESS_2] = dimToOffControlVoltage[1];
            // This copy runs after the computed fields, so it overwrites any ProjectConstants
            // address that falls in 4–5 or 18–37. TuneData is used whenever it is non-null, and
            // MdcBuff0 is read only otherwise.
            if (TuneData != null)
            {
                nfcWriteBuff[4] = TuneData[0];
                nfcWriteBuff[5] = TuneData[1];
                nfcWriteBuff[18] = TuneData[14];
                nfcWriteBuff[19] = TuneData[15];
                nfcWriteBuff[20] = TuneData[16];
                nfcWriteBuff[21] = TuneData[17];
                nfcWriteBuff[22] = TuneData[18];
                nfcWriteBuff[23] = TuneData[19];
                nfcWriteBuff[24] = TuneData[20];
                nfcWriteBuff[25] = TuneData[21];
                nfcWriteBuff[26] = TuneData[22];
                nfcWriteBuff[27] = TuneData[23];
                nfcWriteBuff[28] = TuneData[24];
                nfcWriteBuff[29] = TuneData[25];
                nfcWriteBuff[30] = TuneData[26];
                nfcWriteBuff[31] = TuneData[27];
                nfcWriteBuff[32] = TuneData[28];
                nfcWriteBuff[33] = TuneData[29];
                nfcWriteBuff[34] = TuneData[30];
                nfcWriteBuff[35] = TuneData[31];
                nfcWriteBuff[36] = TuneData[32];
                nfcWriteBuff[37] = TuneData[33];
            }
            else
            {
                nfcWriteBuff[4] = MdcBuff0[4];
                nfcWriteBuff[5] = MdcBuff0[5];
                nfcWriteBuff[18] = MdcBuff0[18];
                nfcWriteBuff[19] = MdcBuff0[19];
                nfcWriteBuff[20] = MdcBuff0[20];
                nfcWriteBuff[21] = MdcBuff0[21];
                nfcWriteBuff[22] = MdcBuff0[22];
                nfcWriteBuff[23] = MdcBuff0[23];
                nfcWriteBuff[24] = MdcBuff0[24];
                nfcWriteBuff[25] = MdcBuff0[25];
                nfcWriteBuff[26] = MdcBuff0[26];
                nfcWriteBuff[27] = MdcBuff0[27];
                nfcWriteBuff[28] = MdcBuff0[28];
                nfcWriteBuff[29] = MdcBuff0[29];
                nfcWriteBuff[30] = MdcBuff0[30];
                nfcWriteBuff[31] = MdcBuff0[31];
                nfcWriteBuff[32] = MdcBuff0[32];
                nfcWriteBuff[33] = MdcBuff0[33];
                nfcWriteBuff[34] = MdcBuff0[34];
                nfcWriteBuff[35] = MdcBuff0[35];
                nfcWriteBuff[36] = MdcBuff0[36];
                nfcWriteBuff[37] = MdcBuff0[37];
            }  
            // The checksum is computed last so that it covers the final contents of bytes 0–37.
            nfcWriteBuff[38] = CalculateChecksum(nfcWriteBuff);
            return nfcWriteBuff;
        }
        public WriteCheckModel IsWriteAllowed()
        {
            WriteCheckModel checkModel = new WriteCheckModel();
            // Two bytes read into a four-byte buffer whose top two bytes stay zero give an
            // unsigned 16-bit value. On little-endian hardware, bytes 0x34, 0x12 give 0x1234 =
            // 4660.
            byte[] CatIdBuffer = new byte[4];
            byte[] MdcRevBuffer = new byte[4];
            // A StaticConfigData too short for these addresses throws ArgumentOutOfRangeException,
            // which this method does not catch.
            CatIdBuffer[0] = StaticConfigData[ProjectConstants.CATALOG_ID_ADDRESS_1];
            CatIdBuffer[1] = StaticConfigData[ProjectConstants.CATALOG_ID_ADDRESS_2];
            MdcRevBuffer[0] = StaticConfigData[ProjectConstants.MDC_REV_ADDRESS_1];
            MdcRevBuffer[1] = StaticConfigData[ProjectConstants.MDC_REV_ADDRESS_2];
            int catId = BitConverter.ToInt32(CatIdBuffer, 0);
            int mdcRevision = BitConverter.ToInt32(MdcRevBuffer, 0);
            // The checks run in a fixed order and the first failure wins: current range, then
            // whether a driver was read, then whether the catalog id matches. The range is
            // inclusive, so Min and Max themselves pass.
            if (OutputCurrentValue < MinOutputCurrent || OutputCurrentValue > MaxOutputCurrent)
            {
                checkModel.IsAllowed = false;
                checkModel.Message = AppResources.VALID_OUTPUT_CURRENT_MSG;
                return checkModel;
            }
            // A zero MDC revision and catalog id are taken as no driver having been read.
            if (mdcRevision == 0 && catId == 0)
            {
                checkModel.IsAllowed = false;
                checkModel.Message = AppResources.SELECT_DRIVER_MSG;
                return checkModel;
            }
            // Any catalog id other than DriverCatId is refused as the wrong driver. This includes
            // id zero with a nonzero revision, unless DriverCatId is also zero.
            if (catId == DriverCatId)
            {
                checkModel.IsAllowed = true;
            }
            else
            {
                checkModel.IsAllowed = false;
                checkModel.Message = AppResources.WRONG_DRIVER;
            }
            return checkModel;
        }
        /// <summary>
        /// Builds the same 40-byte frame as GetNFCWritePacket but sets only the two currents from
        /// the model; the curve and the three voltages are not written. The carried-over range is
        /// 4–6 and 12–37, so bytes 7–11 stay zero unless a current address falls there.
        /// </summary>
        public byte[] GetNFCLuminairesPacket()
        {

            byte[] nfcWriteBuff = new byte[40];
            // Any exception, such as a short buffer or a zero Imax, goes on to the caller, so a
            // packet that is only partly filled is never written.
            try
            {
                nfcWriteBuff[0] = 0x27;
                nfcWriteBuff[1] = 0x05;
                nfcWriteBuff[2] = 0x00;
                nfcWriteBuff[3] = 0x00;

                byte[] outputCurrentVal = GetOutputCurrentInBytes();
                nfcWriteBuff[ProjectConstants.MDC_BUFF_0_OUTPUT_CURRENT_ADDRESS_1] = outputCurrentVal[0];
                nfcWriteBuff[ProjectConstants.MDC_BUFF_0_OUTPUT_CURRENT_ADDRESS_2] = outputCurrentVal[1];
                byte[] dimmingLevelcurrent = GetDimmingLevelcurrentInBytes();
                nfcWriteBuff[ProjectConstants.MDC_BUFF_0_DIM_CURRENT_ADDRESS_1] = dimmingLevelcurrent[0];
                nfcWriteBuff[ProjectConstants.MDC_BUFF_0_DIM_CURRENT_ADDRESS_2] = dimmingLevelcurrent[1];
                // TuneData entries again sit four below their packet positions. This copy runs
                // after the currents, so it overwrites any current address inside its range.
                if (TuneData != null)
                {
                    nfcWriteBuff[4] = TuneData[0];
                    nfcWriteBuff[5] = TuneData[1];
                    nfcWriteBuff[6] = TuneData[2];
                    nfcWriteBuff[12] = TuneData[8];
                    nfcWriteBuff[13] = TuneData[9];
                    nfcWriteBuff[14] = TuneData[10];
                    nfcWriteBuff[15] = TuneData[11];

                    nfcWriteBuff[16] = TuneData[12];
                    nfcWriteBuff[17] = TuneData[13];
                    nfcWriteBuff[18] = TuneData[14];
                    nfcWriteBuff[19] = TuneData[15];
                    nfcWriteBuff[20] = TuneData[16];
                    nfcWriteBuff[21] = TuneData[17];
                    nfcWriteBuff[22] = TuneData[18];
                    nfcWriteBuff[23] = TuneData[19];
                    nfcWriteBuff[24] = TuneData[20];
                    nfcWriteBuff[25] = TuneData[21];
                    nfcWriteBuff[26] = TuneData[22];
                    nfcWriteBuff[27] = TuneData[23];
                    nfcWriteBuff[28] = TuneData[24];
                    nfcWriteBuff[29] = TuneData[25];
                    nfcWriteBuff[30] = TuneData[26];
                    nfcWriteBuff[31] = TuneData[27];
                    nfcWriteBuff[32] = TuneData[28];
                    nfcWriteBuff[33] = TuneData[29];
                    nfcWriteBuff[34] = TuneData[30];
                    nfcWriteBuff[35] = TuneData[31];
                    nfcWriteBuff[36] = TuneData[32];
                    nfcWriteBuff[37] = TuneData[33];
                }
                else
                {
                    nfcWriteBuff[4] = MdcBuff0[4];
                    nfcWriteBuff[5] = MdcBuff0[5];
                    nfcWriteBuff[6] = MdcBuff0[6];
                    nfcWriteBuff[12] = MdcBuff0[12];
                    nfcWriteBuff[13] = MdcBuff0[13];
                    nfcWriteBuff[14] = MdcBuff0[14];
                    nfcWriteBuff[15] = MdcBuff0[15];
                    nfcWriteBuff[16] = MdcBuff0[16];
                    nfcWriteBuff[17] = MdcBuff0[17];
                    nfcWriteBuff[18] = MdcBuff0[18];
                    nfcWriteBuff[19] = MdcBuff0[19];
                    nfcWriteBuff[20] = MdcBuff0[20];
                    nfcWriteBuff[21] = MdcBuff0[21];
                    nfcWriteBuff[22] = MdcBuff0[22];
                    nfcWriteBuff[23] = MdcBuff0[23];
                    nfcWriteBuff[24] = MdcBuff0[24];
                    nfcWriteBuff[25] = MdcBuff0[25];
                    nfcWriteBuff[26] = MdcBuff0[26];
                    nfcWriteBuff[27] = MdcBuff0[27];
                    nfcWriteBuff[28] = MdcBuff0[28];
                    nfcWriteBuff[29] = MdcBuff0[29];
                    nfcWriteBuff[30] = MdcBuff0[30];
                    nfcWriteBuff[31] = MdcBuff0[31];
                    nfcWriteBuff[32] = MdcBuff0[32];
                    nfcWriteBuff[33] = MdcBuff0[33];
                    nfcWriteBuff[34] = MdcBuff0[34];

                    nfcWriteBuff[35] = MdcBuff0[35];
                    nfcWriteBuff[36] = MdcBuff0[36];
                    nfcWriteBuff[37] = MdcBuff0[37];
                }
                // Computed last, over bytes 0–37, as in GetNFCWritePacket.
                nfcWriteBuff[38] = CalculateChecksum(nfcWriteBuff);
            }
            catch (Exception)
            {
                throw;
            }
            return nfcWriteBuff;
        }
        /// <summary>
        /// Unlike IsWriteAllowed, this method does not check MinOutputCurrent or MaxOutputCurrent;
        /// after the driver-read and catalog checks, it refuses only when OutputCurrentValue
        /// exceeds Imax. Any exception, such as a short StaticConfigData, is caught, and the model
        /// comes back with IsAllowed false and a null Message.
        /// </summary>
        public WriteCheckModel IsLuminairesAllowed()
        {
            WriteCheckModel checkModel = new WriteCheckModel();
            try
            {
                byte[] CatIdBuffer = new byte[4];
                byte[] MdcRevBuffer = new byte[4];
                CatIdBuffer[0] = StaticConfigData[ProjectConstants.CATALOG_ID_ADDRESS_1];
                CatIdBuffer[1] = StaticConfigData[ProjectConstants.CATALOG_ID_ADDRESS_2];
                MdcRevBuffer[0] = StaticConfigData[ProjectConstants.MDC_REV_ADDRESS_1];
                MdcRevBuffer[1] = StaticConfigData[ProjectConstants.MDC_REV_ADDRESS_2];
                int catId = BitConverter.ToInt32(CatIdBuffer, 0);
                int mdcRevision = BitConverter.ToInt32(MdcRevBuffer, 0);

                if (mdcRevision == 0 && catId == 0)
                {
                    checkModel.IsAllowed = false;
                    checkModel.Message = AppResources.SELECT_DRIVER_MSG;
                    return checkModel;
                }
                if (catId == DriverCatId)
                {
                    // Equality passes: with Imax 1.5, an output current of 1.5 is allowed, while
                    // 1.6 gives the exceeds message.
                    if (Imax >= OutputCurrentValue)
                    {
                        checkModel.IsAllowed = true;
                    }
                    else
                    {
                        checkModel.IsAllowed = false;
                        checkModel.Message = AppResources.OUTPUTCURRENT_EXCEEDS;
                    }
                    
                }
                else
                {
                    checkModel.IsAllowed = false;
                    checkModel.Message = AppResources.WRONG_DRIVER;
                }
            }
            catch (Exception)
            {
            }
            return checkModel;
        }
    }
   
}
