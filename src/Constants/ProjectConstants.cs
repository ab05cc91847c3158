/*
 * Holds the app's shared fixed values: database file and version, navigation route text, mode
 * names, sound file names, byte offsets for reading and writing MDC memory, configurable item IDs
 * and picker placeholder text. StaticClass adds a dimming curve list that is filled once and then
 * shared, enums for the read/write mode and driver list option, and helpers that convert between
 * decimal text, 8-digit binary text and int. Nothing here depends on call order except the curve
 * list, which is empty until GetDimmingCurveList first runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ObriVan.Constants {
    public class ProjectConstants {

        /// <summary>
        /// Numeric version held as Int32; the DB_VERSION string below is a separate name constant,
        /// so raising this number leaves that string unchanged.
        /// </summary>
        public const Int32 Current_Db_Version = 4;

        public const string DB_VERSION = "DB_VERSION";

        public const string DBFileName = "configurable_items_database.db";
        public const string IS_SIX_DIGIT_VALIDATION_ON = "IsSixDigitValidationOn";

        public const string NFC_TAG = "NFC_TAG";

        public const string HOME_ROUTE = "//home";

        public const string MODE_STRING = "?mode=";

        /// <summary>
        /// These four strings have the same text as the matching ReadWriteStatus members, so each
        /// equals that member's ToString(); FIELDLUMINAIRES has no string here.
        /// </summary>
        public const string READ = "READ";
        public const string WRITE = "WRITE";
        public const string QUICK_CROSS = "QUICK_CROSS";
        public const string SETTING = "SETTING";

        public const string IS_FRESH_START = "IS_FRESH_START";

        public const string ERROR_SOUND = "error.wav";
        public const string SUCCESS_SOUND = "success.wav";





        //For MDC Read
        public const int CATALOG_ID_ADDRESS_1 = 12;
        public const int CATALOG_ID_ADDRESS_2 = 13;

        /// <summary>
        /// Like the catalog ID at 12-13, the revision spans two consecutive addresses, _1 first and
        /// _2 second.
        /// </summary>
        public const int MDC_REV_ADDRESS_1 = 16;
        public const int MDC_REV_ADDRESS_2 = 17;

        public const int STATIC_CONFIG_PAGE_1 = 40;
        public const int STATIC_CONFIG_PAGE_2 = 44;


        /// <summary>
        /// Same value as MDC_WRITE_START_PAGE_NO (96).
        /// </summary>
        public const int MDC_BUFF_0_ADDRESS_1 = 96;

        /// <summary>
        /// Each tune data offset below is its mdc_buff_0 partner minus 4: output current 8-9
        /// against 4-5, dimming curve 6 against 2, dim-off voltage 16-17 against 12-13, so keep
        /// pairs in step when moving a field.
        /// </summary>
        public const int MDC_TUNE_DATA_ADDRESS_1 = 48;

        // Current write and read - Address 8-9 mdc_buff_0
        public const int MDC_BUFF_0_OUTPUT_CURRENT_ADDRESS_1 = 8;
        public const int MDC_BUFF_0_OUTPUT_CURRENT_ADDRESS_2 = 9;

        public const int MDC_TUNE_DATA_OUTPUT_CURRENT_1 = 4;
        public const int MDC_TUNE_DATA_OUTPUT_CURRENT_2 = 5;

        // Dim Current write and read - Address 10-11 mdc_buff_0
        public const int MDC_BUFF_0_DIM_CURRENT_ADDRESS_1 = 10;
        public const int MDC_BUFF_0_DIM_CURRENT_ADDRESS_2 = 11;

        public const int MDC_TUNE_DATA_DIM_CURRENT_ADDRESS_1 = 6;
        public const int MDC_TUNE_DATA_DIM_CURRENT_ADDRESS_2 = 7;


        // Dimming Curve write and read - Address 6 mdc_buff_0
        public const int MDC__BUFF_0_DIMMING_CURVE_ADDRESS_1 = 6;
        /// <summary>
        /// The dimming curve has a single address, unlike the two-address current and voltage
        /// fields.
        /// </summary>
        public const int MDC__TUNE_DATA_DIMMING_CURVE_ADDRESS_1 = 2;

        // FULL_BRIGHT_CONTROL_VOLTAGE write and read - Address 12-13 mdc_buff_0
        public const int MDC_BUFF_0_FULL_BRIGHT_CONTROL_VOLTAGE_ADDRESS_1 = 12;
        public const int MDC_BUFF_0_FULL_BRIGHT_CONTROL_VOLTAGE_ADDRESS_2 = 13;

        public const int MDC_TUNE_DATA_FULL_BRIGHT_CONTROL_VOLTAGE_ADDRESS_1 = 8;
        public const int MDC_TUNE_DATA_FULL_BRIGHT_CONTROL_VOLTAGE_ADDRESS_2 = 9;

        // MIN_DIM_CONTROL_VOLTAGE write and read - Address 14-15 mdc_buff_0
        public const int MDC_BUFF_0_MIN_DIM_CONTROL_VOLTAGE_ADDRESS_1 = 14;
        public const int MDC_BUFF_0_MIN_DIM_CONTROL_VOLTAGE_ADDRESS_2 = 15;

        public const int MDC_TUNE_DATA_MIN_DIM_CONTROL_VOLTAGE_ADDRESS_1 = 10;
        public const int MDC_TUNE_DATA_MIN_DIM_CONTROL_VOLTAGE_ADDRESS_2 = 11;

        // DIM_OFF_CONTROL_VOLTAGE write and read - Address 16-17 mdc_buff_0
        public const int MDC_BUFF_0_DIM_OFF_CONTROL_VOLTAGE_ADDRESS_1 = 16;
        public const int MDC_BUFF_0_DIM_OFF_CONTROL_VOLTAGE_ADDRESS_2 = 17;

        public const int MDC_TUNE_DATA_DIM_OFF_CONTROL_VOLTAGE_ADDRESS_1 = 12;
        public const int MDC_TUNE_DATA_DIM_OFF_CONTROL_VOLTAGE_ADDRESS_2 = 13;

        /// <summary>
        /// Equals MDC_BUFF_0_ADDRESS_1, so changing only one leaves the two out of step.
        /// </summary>
        public const int MDC_WRITE_START_PAGE_NO = 96;


        /// <summary>
        /// Consecutive IDs 3 through 8.
        /// </summary>
        public const int DIMMING_CURVE_CONFIGURABLE_ITEM_ID = 3;
        public const int DRIVER_TRIM_CONFIGURABLE_ITEM_ID = 4;
        public const int DRIVER_TRIM_FLOOR_CONFIGURABLE_ITEM_ID = 5;
        public const int FULL_BRIGHT_CONTROL_VOLTAGE_CONFIGURABLE_ITEM_ID = 6;
        public const int MIN_DIM_CONTROL_VOLTAGE_CONFIGURABLE_ITEM_ID = 7;
        public const int DIM_OFF_CONTROL_VOLTAGE_CONFIGURABLE_ITEM_ID = 8;

        public const string selectLuminaires = "[Select Luminaires...]";

        public const string SelectDimmingControl = "[Select a Dimming Control...]";

        public const string SelectVoltageRange = "[Select a Voltage Range...]";

        public const string strHome = "Home";
        public const string strQuickCross = "Quick Cross";
        public const string strProgrammingOption = "Programming Option";
        public const string strDriverList = "DriverList";
        /// <summary>
        /// These two equal the names of the SettingsClass and CustomDriverListTable model types
        /// used by IDbHelper.
        /// </summary>
        public const string strSettingsClass = "SettingsClass";
        public const string strCustomDriverListTable = "CustomDriverListTable";


        public const int DIM_CURRENT_TOLLERANCE = 5; // Dimming curent should be current - percent of 5.
    }


    public static class StaticClass {
        /// <summary>
        /// Shared, writable and without an initializer, so it is null until something assigns it.
        /// </summary>
        public static string strSettingFlag;

        /// <summary>
        /// Created empty here and filled by the first GetDimmingCurveList call.
        /// </summary>
        static ObservableCollection<string> DimmingCurveList = new ObservableCollection<string>();

        /// <summary>
        /// Adds nine curve names (linear, soft start, then LOG_1 to LOG_7) only when the list is
        /// empty, and returns the same instance each time; a caller that adds or removes items
        /// changes it for every caller, and one that clears it causes a refill on the next call.
        /// </summary>
        public static ObservableCollection<string> GetDimmingCurveList() {
            if (DimmingCurveList != null && DimmingCurveList.Count > 0) {
                return DimmingCurveList;
            }
            DimmingCurveList.Add(Resources.AppResources.LINEAR_CURVE);
            DimmingCurveList.Add(Resources.AppResources.SOFT_START_CURVE);
            DimmingCurveList.Add(Resources.AppResources.LOG_1_CURVE);
            DimmingCurveList.Add(Resources.AppResources.LOG_2_CURVE);
            DimmingCurveList.Add(Resources.AppResources.LOG_3_CURVE);
            DimmingCurveList.Add(Resources.AppResources.LOG_4_CURVE);
            DimmingCurveList.Add(Resources.AppResources.LOG_5_CURVE);
            DimmingCurveList.Add(Resources.AppResources.LOG_6_CURVE);
            DimmingCurveList.Add(Resources.AppResources.LOG_7_CURVE);

            return DimmingCurveList;
        }

        /// <summary>
        /// Implicit values run from READ = 0 to FIELDLUMINAIRES = 4.
        /// </summary>
        public enum ReadWriteStatus { READ, WRITE, SETTING, QUICK_CROSS, FIELDLUMINAIRES };

        /// <summary>
        /// The driver list mode stored in SettingsClass row 1: Default, All or Custom drivers.
        /// </summary>
        public enum DriverOptionsModeType { NormalDriverMode, PreferedDriverMode, CustomDriverMode };

        /// <summary>
        /// The explicit 2 means a stored 2 casts to Nomal_Display; any other number casts to an
        /// unnamed value.
        /// </summary>
        public enum ProductDisplayStatusEnum { Nomal_Display = 2 };

        public enum DimmerIdEnum { Preffered = 1 };

        static ObservableCollection<string> PercentageList = new ObservableCollection<string>();


        /// <summary>
        /// Parses base-2 text, so "00000101" gives 5; leading zeros are accepted and other
        /// characters throw FormatException.
        /// </summary>
        public static int ConvertBinaryToInt(string binaryValue) {
            return Convert.ToInt32(binaryValue, 2);
        }

        /// <summary>
        /// Parses decimal text, writes it in base 2 and left-pads it to 8 digits: "5" becomes "101"
        /// and then "00000101", and "0" becomes "00000000". Values needing 8 or more bits come back
        /// unpadded, so 300 gives 9 digits, and a negative number gives its 32-digit
        /// two's-complement form.
        /// </summary>
        public static string IntValueToBinary(string intValue) {

            string input = Convert.ToString(Convert.ToInt32(intValue, 10), 2);

            switch (input.Length) {
                case 1:
                    input = "0000000" + input;
                    break;
                case 2:
                    input = "000000" + input;
                    break;
                case 3:
                    input = "00000" + input;
                    break;
                case 4:
                    input = "0000" + input;
                    break;
                case 5:
                    input = "000" + input;
                    break;
                case 6:
                    input = "00" + input;
                    break;
                case 7:
                    input = "0" + input;
                    break;
            }
            return input;
        }

        /// <summary>
        /// Builds a new list on each call with NONE first, so changes a caller makes do not reach
        /// later calls.
        /// </summary>
        public static List<string> GetDimmerList() {
            return new List<string>() { Resources.AppResources.NONE, Resources.AppResources._0_10_V, Resources.AppResources.DALI, Resources.AppResources.PHASE_CUT, Resources.AppResources.STEP_DIMMING };
        }
    }
}
