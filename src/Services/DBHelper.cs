/*
 * Reads and updates the app's local SQLite database of drivers, input voltages, dimmers,
 * luminaires and user settings. Every public method opens its own connection to App.DBPath and
 * closes it when the method ends. Most methods are single-table lookups. The two driver searches
 * first turn a voltage text and a dimmer description into ids, then apply one of eight filters
 * depending on which inputs were given. The list-based search also calls
 * GetMinimumValueOfOutputCurrent for each candidate, and that reads configurable items through a
 * further connection. Every public method catches exceptions and returns null, false or a default
 * value instead of throwing, so callers must check results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriVan.Constants;
using ObriVan.Model;
using Xamarin.Forms;

namespace ObriVan.Services
{
    /// <summary>
    /// Implements Interfaces.IDbHelper without any fields, so each call stands alone and calls
    /// share nothing but the database file.
    /// </summary>
    public class DBHelper : Interfaces.IDbHelper
    {
        /// <summary>
        /// Finds the catalog row whose CatalogID equals catalogId, or returns null when none
        /// matches or the read fails. The whole table is loaded with ToList and filtered in memory,
        /// and if ids repeat, the first match in read order is returned.
        /// </summary>
        public bllst_catalog_list GetDriverFromCatalogNumber(int catalogId)
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    var objCatalog = con.Table<bllst_catalog_list>().ToList();
                    if (objCatalog != null)
                    {
                        return objCatalog.Where(x => x.CatalogID == catalogId).FirstOrDefault();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        #region Get input voltage values

        /// <summary>
        /// Builds the input voltage choices. A row whose LowLine equals HighLine gives a single
        /// value, and any other row gives a "low-high" range text. Both lists are merged and sorted
        /// as text. GetDriverSearchResult later splits these strings on '-', so the format built
        /// here and the parsing there must stay in step.
        /// </summary>
        public List<string> GetInputVoltage()
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    var singleLineVoltages = con.Table<input_voltage>().OrderBy(x => x.LowLine).Where(x => x.LowLine == x.HighLine).Select(x => x.HighLine).ToList();
                    // Ranges are ordered by LowLine before being turned into text, but the text
                    // sort at the end decides the final order.
                    var voltageRanges = con.Table<input_voltage>().OrderBy(x => x.LowLine).Where(x => x.LowLine != x.HighLine).Select(x => x.LowLine + "-" + x.HighLine).ToList();
                    // Single values are converted to strings so they can join the range list.
                    // Nothing removes duplicates, so a value found in several single-line rows
                    // appears once per row.
                    voltageRanges.AddRange(singleLineVoltages.ConvertAll(x => x.ToString()));
                    // Text order compares character by character rather than numerically, so for
                    // example "120-277" comes before "277".
                    return voltageRanges.OrderBy(x => x).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Get input voltage values

        #region Get dimming control values

        /// <summary>
        /// Returns every dimmer description in table order. GetDriverSearchResult matches the
        /// chosen text exactly against DimmerDesc to find its id, so the strings offered here must
        /// be passed back unchanged.
        /// </summary>
        public List<string> GetDimmingControl()
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    return con.Table<dimmer>().Select(x => x.DimmerDesc).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Get dimming control values

        #region Get Series product list

        /// <summary>
        /// Searches the catalog table for drivers that meet the requested output current, and
        /// optionally an input voltage, a minimum output power and a dimming control. A null or
        /// empty string means "not chosen" for the text inputs, and 0 means "not chosen" for power.
        /// Returns the matches, an empty list when none match, or null if any database step throws.
        /// </summary>
        public List<bllst_catalog_list> GetDriverSearchResult(string driverInputVoltage, double outputCurrent, double outputPower, string dimmingControl)
        {
            try
            {
                // inputVoltageId stays 0 when the voltage text cannot be resolved, and the voltage
                // filters then match only rows whose InputVoltageID is 0.
                var inputVoltageId = 0;
                var dimmerId = "";
                String lowLine = "";
                String highLine = "";
                var objCatalog = new List<bllst_catalog_list>();
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    if (!string.IsNullOrEmpty(driverInputVoltage))
                    {
                        // A text without '-' is treated as a single value and one with '-' as a
                        // range, so "120-277" splits into "120" and "277". Any part after the
                        // second is ignored.
                        string[] voltageParts = driverInputVoltage.Split('-');
                        if (voltageParts.Count() == 1)
                        {
                            lowLine = voltageParts[0];

                            // Single values map to fixed ids without reading the table: 120 and
                            // 277 give 1, 347 and 480 give 2, and any other value leaves the id at
                            // 0.
                            if (lowLine == "120")
                                inputVoltageId = 1;
                            else if (lowLine == "277")
                                inputVoltageId = 1;
                            else if (lowLine == "347")
                                inputVoltageId = 2;
                            else if (lowLine == "480")
                                inputVoltageId = 2;
                        }
                        else
                        {
                            lowLine = voltageParts[0];
                            highLine = voltageParts[1];

                            // A range is resolved by looking up the input_voltage rows whose
                            // LowLine and HighLine match the two parts.
                            var objInputvoltage = con.Table<input_voltage>().Where(x => x.LowLine.Equals(lowLine) && x.HighLine.Equals(highLine)).ToList();

                            if (objInputvoltage.Count != 0)
                            {
                                // Each iteration overwrites the id, so when several rows match,
                                // the last one returned wins. With no match the id stays 0.
                                foreach (var value in objInputvoltage)
                                {
                                    inputVoltageId = value.InputVoltageID;
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(dimmingControl))
                    {
                        // The dimming control is resolved by an exact DimmerDesc match, and the id
                        // of the last matching row is kept.
                        var objDimmer = con.Table<dimmer>().Where(x => x.DimmerDesc.Equals(dimmingControl)).ToList();
                        if (objDimmer.Count != 0)
                        {
                            foreach (var item in objDimmer)
                            {
                                dimmerId = item.DimmerID.ToString();
                            }
                        }
                    }

                    // At most one branch below runs, chosen by which of voltage, power and dimming
                    // were given; the eight branches cover every combination. Every branch also
                    // requires outputCurrent to be 0 or more, so a negative current matches none
                    // and the empty list created above is returned.
                    if (outputCurrent >= 0 && string.IsNullOrEmpty(driverInputVoltage) && outputPower == 0 && string.IsNullOrEmpty(dimmingControl))
                    {
                        // Results are sorted by maximum current, then minimum output voltage, then
                        // catalog number, so the smallest driver that fits comes first. Only the
                        // preferred dimmer's rows are kept.
                        objCatalog = con.Table<bllst_catalog_list>().OrderBy(x => x.MaxI_Out_mA).ThenBy(x => x.MinV_Out).ThenBy(x => x.CatalogNum).Where(x => x.MaxI_Out_mA >= outputCurrent && x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                    }
                    else if (!string.IsNullOrEmpty(driverInputVoltage) && outputCurrent >= 0 && outputPower == 0 && string.IsNullOrEmpty(dimmingControl))
                    {
                        // With only a voltage chosen, rows must also carry the resolved
                        // InputVoltageID. The preferred-dimmer restriction still applies because
                        // no dimming control was picked.
                        objCatalog = con.Table<bllst_catalog_list>().OrderBy(x => x.MaxI_Out_mA).ThenBy(x => x.MinV_Out).ThenBy(x => x.CatalogNum).Where(x => x.InputVoltageID.Equals(inputVoltageId) && x.MaxI_Out_mA >= outputCurrent && x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                    }
                    else if (outputCurrent >= 0 && outputPower != 0 && string.IsNullOrEmpty(driverInputVoltage) && string.IsNullOrEmpty(dimmingControl))
                    {
                        // A nonzero power adds the rule that MaxW_Out reaches the requested watts.
                        // For example, a request of 350 mA and 20 W keeps a 700 mA, 25 W driver
                        // and drops a 700 mA, 15 W one.
                        objCatalog = con.Table<bllst_catalog_list>().OrderBy(x => x.MaxI_Out_mA).ThenBy(x => x.MinV_Out).ThenBy(x => x.CatalogNum).Where(x => x.MaxI_Out_mA >= outputCurrent && x.MaxW_Out >= outputPower && x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                    }
                    else if (outputCurrent >= 0 && !string.IsNullOrEmpty(dimmingControl) && string.IsNullOrEmpty(driverInputVoltage) && outputPower == 0)
                    {
                        // Once a dimming control is given, the preferred-dimmer rule is dropped
                        // and DimmerID is compared with dimmerId instead.
                        objCatalog = con.Table<bllst_catalog_list>().OrderBy(x => x.MaxI_Out_mA).ThenBy(x => x.MinV_Out).ThenBy(x => x.CatalogNum).Where(x => x.MaxI_Out_mA >= outputCurrent && x.DimmerID.Equals(dimmerId)).ToList();
                    }
                    else if (!string.IsNullOrEmpty(driverInputVoltage) && outputCurrent >= 0 && outputPower != 0 && string.IsNullOrEmpty(dimmingControl))
                    {
                        // Voltage and power together: the voltage id, current and wattage rules
                        // all apply, and the preferred dimmer is still required.
                        objCatalog = con.Table<bllst_catalog_list>().OrderBy(x => x.MaxI_Out_mA).ThenBy(x => x.MinV_Out).ThenBy(x => x.CatalogNum).Where(x => x.InputVoltageID.Equals(inputVoltageId) && x.MaxI_Out_mA >= outputCurrent && x.MaxW_Out >= outputPower && x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                    }
                    else if (outputCurrent >= 0 && outputPower != 0 && !string.IsNullOrEmpty(dimmingControl) && string.IsNullOrEmpty(driverInputVoltage))
                    {
                        // Power and dimming without voltage: drivers for any input voltage are
                        // accepted.
                        objCatalog = con.Table<bllst_catalog_list>().OrderBy(x => x.MaxI_Out_mA).ThenBy(x => x.MinV_Out).ThenBy(x => x.CatalogNum).Where(x => x.MaxI_Out_mA >= outputCurrent && x.MaxW_Out >= outputPower && x.DimmerID.Equals(dimmerId)).ToList();
                    }
                    else if (!string.IsNullOrEmpty(driverInputVoltage) && outputCurrent >= 0 && !string.IsNullOrEmpty(dimmingControl) && outputPower == 0)
                    {
                        // Voltage and dimming without power: MaxW_Out is not checked.
                        objCatalog = con.Table<bllst_catalog_list>().OrderBy(x => x.MaxI_Out_mA).ThenBy(x => x.MinV_Out).ThenBy(x => x.CatalogNum).Where(x => x.InputVoltageID.Equals(inputVoltageId) && x.DimmerID.Equals(dimmerId) && x.MaxI_Out_mA >= outputCurrent).ToList();
                    }
                    else if (!string.IsNullOrEmpty(driverInputVoltage) && outputCurrent >= 0 && outputPower != 0 && !string.IsNullOrEmpty(dimmingControl))
                    {
                        // All inputs chosen, so every rule applies at once.
                        objCatalog = con.Table<bllst_catalog_list>().OrderBy(x => x.MaxI_Out_mA).ThenBy(x => x.MinV_Out).ThenBy(x => x.CatalogNum).Where(x => x.InputVoltageID.Equals(inputVoltageId) && x.DimmerID.Equals(dimmerId) && x.MaxI_Out_mA >= outputCurrent && x.MaxW_Out >= outputPower).ToList();
                    }
                    return objCatalog;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Get Series product list

        /// <summary>
        /// Applies the same eight-way choice of filters to a list the caller already holds, so
        /// earlier results can be narrowed without re-reading the catalog table. The connection is
        /// used only to resolve the voltage and dimmer ids. Unlike the other overload, this one
        /// sorts by MaxW_Out first, then MaxI_Out_mA, then CatalogNum. It also drops drivers whose
        /// minimum trimmed current is above the request.
        /// </summary>
        public List<bllst_catalog_list> GetDriverSearchResult(string driverInputVoltage, double outputCurrent, double outputPower, string dimmingControl, List<bllst_catalog_list> searchList)
        {
            try
            {
                var inputVoltageId = 0;
                // Here the dimmer id is kept as an int, so the dimming branches compare it with
                // DimmerID using ==.
                var dimmerId = 0;
                String lowLine = "";
                String highLine = "";
                var objCatalog = new List<bllst_catalog_list>();
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    if (!string.IsNullOrEmpty(driverInputVoltage))
                    {
                        // Voltage text is parsed exactly as in the other overload, so a change to
                        // either mapping needs the same change in both.
                        string[] voltageParts = driverInputVoltage.Split('-');
                        if (voltageParts.Count() == 1)
                        {
                            lowLine = voltageParts[0];

                            if (lowLine == "120")
                                inputVoltageId = 1;
                            else if (lowLine == "277")
                                inputVoltageId = 1;
                            else if (lowLine == "347")
                                inputVoltageId = 2;
                            else if (lowLine == "480")
                                inputVoltageId = 2;
                        }
                        else
                        {
                            lowLine = voltageParts[0];
                            highLine = voltageParts[1];

                            var objInputvoltage = con.Table<input_voltage>().Where(x => x.LowLine.Equals(lowLine) && x.HighLine.Equals(highLine)).ToList();

                            if (objInputvoltage.Count != 0)
                            {
                                foreach (var value in objInputvoltage)
                                {
                                    inputVoltageId = value.InputVoltageID;
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(dimmingControl))
                    {
                        var objDimmer = con.Table<dimmer>().Where(x => x.DimmerDesc.Equals(dimmingControl)).ToList();
                        if (objDimmer.Count != 0)
                        {
                            foreach (var item in objDimmer)
                            {
                                dimmerId = item.DimmerID;
                            }
                        }
                    }
                    // Because && stops at the first false, GetMinimumValueOfOutputCurrent runs
                    // only for rows that pass the rules written before it in each branch. For
                    // example, a 100 mA request passes the ceiling of a 700 mA driver but fails a
                    // trim floor of 140 mA, so that driver is dropped.
                    if (outputCurrent >= 0 && string.IsNullOrEmpty(driverInputVoltage) && outputPower == 0 && string.IsNullOrEmpty(dimmingControl))
                        objCatalog = searchList.OrderBy(x => x.MaxW_Out).ThenBy(x => x.MaxI_Out_mA).ThenBy(x => x.CatalogNum).Where(x => x.MaxI_Out_mA >= outputCurrent && outputCurrent >= this.GetMinimumValueOfOutputCurrent(x.CatalogID, x.MaxI_Out_mA) && x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                    else if (!string.IsNullOrEmpty(driverInputVoltage) && outputCurrent >= 0 && outputPower == 0 && string.IsNullOrEmpty(dimmingControl))
                        objCatalog = searchList.OrderBy(x => x.MaxW_Out).ThenBy(x => x.MaxI_Out_mA).ThenBy(x => x.CatalogNum).Where(x => x.InputVoltageID.Equals(inputVoltageId) && x.MaxI_Out_mA >= outputCurrent && outputCurrent >= this.GetMinimumValueOfOutputCurrent(x.CatalogID, x.MaxI_Out_mA) && x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                    else if (outputCurrent >= 0 && outputPower != 0 && string.IsNullOrEmpty(driverInputVoltage) && string.IsNullOrEmpty(dimmingControl))
                        objCatalog = searchList.OrderBy(x => x.MaxW_Out).ThenBy(x => x.MaxI_Out_mA).ThenBy(x => x.CatalogNum).Where(x => x.MaxI_Out_mA >= outputCurrent && outputCurrent >= this.GetMinimumValueOfOutputCurrent(x.CatalogID, x.MaxI_Out_mA) && x.MaxW_Out >= outputPower && x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                    else if (outputCurrent >= 0 && !string.IsNullOrEmpty(dimmingControl) && string.IsNullOrEmpty(driverInputVoltage) && outputPower == 0)
                        objCatalog = searchList.OrderBy(x => x.MaxW_Out).ThenBy(x => x.MaxI_Out_mA).ThenBy(x => x.CatalogNum).Where(x => x.MaxI_Out_mA >= outputCurrent && outputCurrent >= this.GetMinimumValueOfOutputCurrent(x.CatalogID, x.MaxI_Out_mA) && x.DimmerID == dimmerId).ToList();
                    else if (!string.IsNullOrEmpty(driverInputVoltage) && outputCurrent >= 0 && outputPower != 0 && string.IsNullOrEmpty(dimmingControl))
                        objCatalog = searchList.OrderBy(x => x.MaxW_Out).ThenBy(x => x.MaxI_Out_mA).ThenBy(x => x.CatalogNum).Where(x => x.InputVoltageID.Equals(inputVoltageId) && x.MaxI_Out_mA >= outputCurrent && outputCurrent >= this.GetMinimumValueOfOutputCurrent(x.CatalogID, x.MaxI_Out_mA) && x.MaxW_Out >= outputPower && x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                    else if (outputCurrent >= 0 && outputPower != 0 && !string.IsNullOrEmpty(dimmingControl) && string.IsNullOrEmpty(driverInputVoltage))
                        objCatalog = searchList.OrderBy(x => x.MaxW_Out).ThenBy(x => x.MaxI_Out_mA).ThenBy(x => x.CatalogNum).Where(x => x.MaxI_Out_mA >= outputCurrent && outputCurrent >= this.GetMinimumValueOfOutputCurrent(x.CatalogID, x.MaxI_Out_mA) && x.MaxW_Out >= outputPower && x.DimmerID == dimmerId).ToList();
                    else if (!string.IsNullOrEmpty(driverInputVoltage) && outputCurrent >= 0 && !string.IsNullOrEmpty(dimmingControl) && outputPower == 0)
                        objCatalog = searchList.OrderBy(x => x.MaxW_Out).ThenBy(x => x.MaxI_Out_mA).ThenBy(x => x.CatalogNum).Where(x => x.InputVoltageID.Equals(inputVoltageId) && x.DimmerID == dimmerId && x.MaxI_Out_mA >= outputCurrent && outputCurrent >= this.GetMinimumValueOfOutputCurrent(x.CatalogID, x.MaxI_Out_mA)).ToList();
                    else if (!string.IsNullOrEmpty(driverInputVoltage) && outputCurrent >= 0 && outputPower != 0 && !string.IsNullOrEmpty(dimmingControl))
                        objCatalog = searchList.OrderBy(x => x.MaxW_Out).ThenBy(x => x.MaxI_Out_mA).ThenBy(x => x.CatalogNum).Where(x => x.InputVoltageID.Equals(inputVoltageId) && x.DimmerID == dimmerId && x.MaxI_Out_mA >= outputCurrent && outputCurrent >= this.GetMinimumValueOfOutputCurrent(x.CatalogID, x.MaxI_Out_mA) && x.MaxW_Out >= outputPower).ToList();
                    return objCatalog;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the lowest current a driver can be trimmed to, derived from its driver trim
        /// configurable item. The list overload of GetDriverSearchResult calls it once per
        /// candidate, and each call opens a separate connection through
        /// GetItemsConfigurableForDriver.
        /// </summary>
        private double GetMinimumValueOfOutputCurrent(int catId, double maxCurrent)
        {
            // If a driver has several rows with the driver trim item id, only the first is used.
            var trimItem = this.GetItemsConfigurableForDriver(catId).Where(x => x.ConfigurableItemID == ProjectConstants.DRIVER_TRIM_CONFIGURABLE_ITEM_ID).FirstOrDefault();
            if (trimItem != null)
            {
                // Scales the driver's maximum current by the stored minimum as a fraction of
                // 65535, the 16-bit full scale. For example, 700 mA with MinBinaryValue 13107
                // gives 700 * 0.2 = 140 mA. Drivers without the driver trim item get a minimum of
                // 0, so no requested current is ever below their floor.
                return Math.Round(maxCurrent * (trimItem.MinBinaryValue / 65535d));
            }
            else
            {
                return 0;
            }
        }

        #region Get driver can

        /// <summary>
        /// Returns the driver_can rows with the given id: an empty list when none match, or null
        /// when the read fails.
        /// </summary>
        public List<driver_can> Getdrivercan(int driverCanId)
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    return con.Table<driver_can>().Where(x => x.DriverCanID.Equals(driverCanId)).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Get driver can

        #region Get Dimm Value

        /// <summary>
        /// Returns the dimmer rows with the given id: an empty list when none match, or null when
        /// the read fails.
        /// </summary>
        public List<dimmer> GetDimmerValue(int dimmerId)
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    return con.Table<dimmer>().Where(x => x.DimmerID.Equals(dimmerId)).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Get Dimm Value

        #region Get configurable items

        /// <summary>
        /// Returns every configurable item row for a catalog id. GetMinimumValueOfOutputCurrent
        /// picks the driver trim row from this list.
        /// </summary>
        public List<configurable_item_per_driver> GetItemsConfigurableForDriver(int catalogId)
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    return con.Table<configurable_item_per_driver>().Where(x => x.CatalogID.Equals(catalogId)).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Get configurable items

        #region Get Driver List

        /// <summary>
        /// Returns catalog rows whose ProductDisplayStatusID is not 0, ordered by MaxW_Out
        /// ascending, so rows with status 0 are left out of this list.
        /// </summary>
        public List<bllst_catalog_list> GetDriverList()
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    return con.Table<bllst_catalog_list>().Where(x => x.ProductDisplayStatusID != 0).OrderBy(x => x.MaxW_Out).ToList();
                }
            }
            catch
            {
                return null;
            }
        }
        #endregion Get Driver List

        #region Get Drivers List for setting option

        /// <summary>
        /// Returns all stored setting rows. FnSaveSettingOptions writes Id 1 for the driver list
        /// option and Id 2 for any other name.
        /// </summary>
        public List<SettingsClass> GetSettingOptionsList()
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    return con.Table<SettingsClass>().Select(x => x).ToList();
                }
            }
            catch
            {
                return null;
            }
        }
        #endregion Get Drivers List for setting option

        #region Save setting Options

        /// <summary>
        /// Stores driverOptions in the row chosen by optionName and returns true, or false if any
        /// step throws. Option_Name is written only when a row is inserted; an update changes
        /// Driver_Options alone.
        /// </summary>
        public bool FnSaveSettingOptions(int driverOptions, string optionName)
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    var newSetting = new SettingsClass();
                    con.CreateTable<SettingsClass>();
                    // The table is created if missing before it is read. A row that is missing is
                    // inserted under its own id, so an option saved first still lands in its row.
                    var firstSetting = con.Table<SettingsClass>().Select(x => x).FirstOrDefault();
                    if (firstSetting == null)
                    {
                        // For example, saving strDriverList into an empty table inserts Id 1, and
                        // any other name inserts Id 2.
                        newSetting.Id = optionName == ProjectConstants.strDriverList ? 1 : 2;
                        newSetting.Driver_Options = driverOptions;
                        newSetting.Option_Name = optionName;
                        con.InsertOrReplace(newSetting);
                    }
                    else
                    {
                        // "DriverList" settings live in the row with Id 1, and every other option
                        // in the row with Id 2. When that row is missing, it is inserted.
                        if (optionName == ProjectConstants.strDriverList)
                        {
                            // All rows with Id 1 are updated in place, and their Option_Name is
                            // left as stored.
                            var list = con.Table<SettingsClass>().Where(x => x.Id == 1).ToList();
                            if (list.Count > 0)
                            {
                                foreach (var item in list)
                                {
                                    item.Driver_Options = driverOptions;

                                    con.Update(item);
                                }
                            }
                            else
                            {
                                newSetting.Id = 1;
                                newSetting.Driver_Options = driverOptions;
                                newSetting.Option_Name = optionName;
                                con.InsertOrReplace(newSetting);
                            }
                        }
                        else
                        {
                            // Same handling as above for the Id 2 row, which serves every option
                            // name other than strDriverList.
                            var list = con.Table<SettingsClass>().Where(x => x.Id == 2).ToList();
                            if (list.Count > 0)
                            {
                                foreach (var item in list)
                                {
                                    item.Driver_Options = driverOptions;

                                    con.Update(item);
                                }
                            }
                            else
                            {
                                newSetting.Id = 2;
                                newSetting.Driver_Options = driverOptions;
                                newSetting.Option_Name = optionName;
                                con.InsertOrReplace(newSetting);
                            }
                        }
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion Save setting Options

        #region Save Or delete custom driver list
        /// <summary>
        /// Save Or delete custom driver list
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="isToggle"></param>
        /// <returns></returns>
        public bool FnSaveCustomDriverList(bllst_catalog_list driver, bool isToggle)
        {
            // Records whether a driver is in the user's custom list, keyed by CatalogID, and
            // returns true. A null driver writes nothing but still returns true, and any exception
            // gives false.
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    if (driver != null)
                    {
                        var newEntry = new CustomDriverListTable();
                        // The table is created if missing, so the first save also works on a fresh
                        // database.
                        con.CreateTable<CustomDriverListTable>();
                        var firstEntry = con.Table<CustomDriverListTable>().Select(x => x).FirstOrDefault();
                        if (firstEntry == null)
                        {
                            newEntry.CatalogID = driver.CatalogID;
                            newEntry.CatalogNum = driver.CatalogNum;
                            // A driver added with status 0 is stored with status 2; otherwise the
                            // driver's own status is copied. For example, status 0 with isToggle
                            // true gives 2, and status 1 stays 1.
                            newEntry.ProductDisplayStatusID = isToggle && driver.ProductDisplayStatusID == 0 ? 2 : driver.ProductDisplayStatusID;
                            newEntry.CustomDriver_selected = isToggle;
                            con.Insert(newEntry);
                        }
                        else
                        {
                            // Every existing row for this CatalogID is updated, so repeated rows
                            // stay in step.
                            var list = con.Table<CustomDriverListTable>().Where(x => x.CatalogID == driver.CatalogID).ToList();
                            if (list.Count > 0)
                            {
                                foreach (var item in list)
                                {
                                    // Adding moves status 0 to 2, and removing moves 2 back to 0.
                                    // Other status values pass through unchanged in both
                                    // directions.
                                    if (isToggle)
                                    {
                                        item.CustomDriver_selected = isToggle;
                                        if (item.ProductDisplayStatusID == 0)
                                        {
                                            item.ProductDisplayStatusID = 2;
                                        }
                                    }
                                    else
                                    {
                                        item.CustomDriver_selected = isToggle;
                                        if (item.ProductDisplayStatusID == 2)
                                        {
                                            item.ProductDisplayStatusID = 0;
                                        }
                                    }

                                    con.Update(item);
                                }
                            }
                            else
                            {
                                // No row exists yet for this driver, so one is inserted using the
                                // same status rule as for an empty table.
                                newEntry.CatalogID = driver.CatalogID;
                                newEntry.CatalogNum = driver.CatalogNum;
                                newEntry.ProductDisplayStatusID = isToggle && driver.ProductDisplayStatusID == 0 ? 2 : driver.ProductDisplayStatusID;
                                newEntry.CustomDriver_selected = isToggle;
                                con.Insert(newEntry);
                            }
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion Save Or delete custom driver list

        #region Get custom driver list
        /// <summary>
        /// GetCustomDriverList
        /// </summary>
        /// <returns></returns>
        public List<CustomDriverListTable> GetCustomDriverList()
        {
            // Returns every custom driver row, selected or not, or null if the read fails.
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    return con.Table<CustomDriverListTable>().Select(x => x).ToList();
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion


        #region ResetCustomDriverList

        /// <summary>
        /// Deletes every row marked as selected from the custom driver table and returns true, even
        /// when none were found; unselected rows are kept. Returns false if a read or delete
        /// throws, and rows already deleted by then stay deleted.
        /// </summary>
        public bool FnResetCustomDriverTable()
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    // Load Table record
                    var list = con.Table<CustomDriverListTable>().Where(x => x.CustomDriver_selected == true).ToList();
                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            item.CustomDriver_selected = false;
                            con.Delete(item);
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #endregion ResetCustomDriverList

        #region Get Settings Classes
        /// <summary>
        /// GetSettingOptions
        /// </summary>
        /// <returns></returns>
        public List<SettingsClass> GetSettingsClasses(int settingId)
        {
            // Returns the setting rows with the given Id. FnSaveSettingOptions writes Id 1 for the
            // driver list option and Id 2 for others, so an option never saved gives an empty
            // list.
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    return con.Table<SettingsClass>().Where(x => x.Id == settingId).ToList();
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion
        #region CheckTableExists
        /// <summary>
        /// Tells whether a table exists by asking SQLite for its column info: a missing table gives
        /// no columns and so false. A failed query also gives false, so a false result does not
        /// separate a missing table from a read error.
        /// </summary>
        public bool CheckTableExistsOrNot(string strTableName)
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    var columns = con.GetTableInfo(strTableName);
                    if (columns.Count > 0)
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {

                return false;
            }
        }
        #endregion CheckTableExists
        #region GetClosestMaxVoltage
        /// <summary>
        /// Returns the MaxV_Out value in the catalog nearest to maxVoltage, or 0 when the table is
        /// empty or the query fails. Both ? parameters are bound to maxVoltage: the subquery finds
        /// the smallest distance, and the outer query keeps the rows at that distance.
        /// </summary>
        public double GetClosestMaxVoltage(double maxVoltage)
        {
            double closestMaxVoltage = 0;
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    var catalog = con.Query<bllst_catalog_list>("SELECT MaxV_Out FROM bllst_catalog_list WHERE abs(MaxV_Out - ?) = (SELECT min(abs(MaxV_Out - ?)) FROM bllst_catalog_list)", maxVoltage, maxVoltage);
                    // Only the first returned row is used, and on a tie SQLite decides which row
                    // comes first. For example, with 24, 42 and 56 in the table and 48 requested,
                    // the distances are 24, 6 and 8, so 42 is returned.
                    foreach (var item in catalog)
                    {
                        closestMaxVoltage = item.MaxV_Out;
                        break;
                    }

                    return closestMaxVoltage;
                }
            }
            catch (Exception ex)
            {
                return closestMaxVoltage;
            }
        }
        #endregion GetClosestMaxVoltage
        #region GetDriverDetailsByDriverName
        /// <summary>
        /// Finds the catalog row whose CatalogNum equals driverName exactly, case included, or
        /// returns null when none match or the read fails. The whole table is loaded and filtered
        /// in memory.
        /// </summary>
        public bllst_catalog_list GetDriverDetailsByDriverName(string driverName)
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    var objCatalog = con.Table<bllst_catalog_list>().ToList();
                    if (objCatalog != null)
                    {
                        return objCatalog.Where(x => x.CatalogNum.Equals(driverName)).FirstOrDefault();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion GetDriverDetailsByDriverName

        #region GetInterfaceIds

        /// <summary>
        /// Maps each CatalogID to a comma-separated text of its PhysicalInterfaceID values; for
        /// example, catalog 5 with interfaces 1 and 3 gives "1,3". Grouping runs in memory over the
        /// full table, and repeated interface ids are not removed.
        /// </summary>
        public Dictionary<int, string> GetInterfaceIds()
        {
            try
            {
                var ids = new Dictionary<int, string>();
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {

                    // GroupBy yields one group per CatalogID, so Add never receives the same key
                    // twice.
                    foreach (var kv in con.Table<physical_interface_per_driver>().GroupBy(x => x.CatalogID).ToDictionary(x => x.Key, y => y.ToList()))
                    {
                        ids.Add(kv.Key, string.Join(",", kv.Value.Select(x => x.PhysicalInterfaceID)));
                    }
                    return ids;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        #endregion GetInterfaceIds

        #region Get luminaire catalog numbers

        /// <summary>
        /// Returns each luminaire catalog number once, with Distinct applied in memory after
        /// Select.
        /// </summary>
        public List<string> FnLuminairesCatalogNo()
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    return con.Table<luminaire_table>().Select(x => x.LuminaireCatalogNumber).Distinct().ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion Get luminaire catalog numbers

        #region Get driver catalog numbers

        /// <summary>
        /// Lists the distinct driver catalog numbers linked to one luminaire catalog number. All
        /// three tables are loaded in full and joined in memory: luminaire_table to
        /// luminaire_catalog_number_list on LuminaireCatalogNumberID, then to bllst_catalog_list on
        /// CatalogID.
        /// </summary>
        public List<string> FnDriverCatalogNo(string strLuminaireNo)
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    var driverCatalog = con.Table<bllst_catalog_list>().Select(x => x).ToList();
                    var luminaireCatalogNumber = con.Table<luminaire_catalog_number_list>().Select(x => x).ToList();
                    var luminaireDrivers = con.Table<luminaire_table>().ToList()
                        .Select(x => x)
                        .Join(luminaireCatalogNumber,
                        lt => lt.LuminaireCatalogNumberID,
                        l => l.LuminaireCatalogNumberID,
                        (lt, l) => new { lt, l })
                        .Join(driverCatalog,
                        b => b.l.CatalogID,
                        b => b.CatalogID,
                        (c, b) => new { c, b })
                        .Where(lt => lt.c.lt.LuminaireCatalogNumber == strLuminaireNo)
                        .Select(b => new bllst_catalog_list { CatalogNum = b.b.CatalogNum }).ToList();

                    // The filter on strLuminaireNo runs after both joins, so a luminaire with no
                    // link row or no matching driver yields an empty list. Distinct removes
                    // repeats when several links lead to the same driver catalog number.
                    return luminaireDrivers.Select(x => x.CatalogNum).Distinct().ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion Get driver catalog numbers

        #region Get lumen output

        /// <summary>
        /// Uses the same joins and filter as FnDriverCatalogNo. For each joined match it returns a
        /// new luminaire_catalog_number_list holding the driver's CatalogID and the lumen and LED
        /// current fields of the linked row. No Distinct is applied, so one entry is returned per
        /// matching link, and null is returned if the read fails.
        /// </summary>
        public List<luminaire_catalog_number_list> FnLumenOutput(string strLuminaireNo)
        {
            try
            {
                using (var con = new SQLite.SQLiteConnection((Application.Current as App).DBPath, true))
                {
                    var driverCatalog = con.Table<bllst_catalog_list>().Select(x => x).ToList();
                    var luminaireCatalogNumber = con.Table<luminaire_catalog_number_list>().Select(x => x).ToList();
                    return con.Table<luminaire_table>().ToList()
                        .Select(x => x)
                        .Join(luminaireCatalogNumber,
                        lt => lt.LuminaireCatalogNumberID,
                        l => l.LuminaireCatalogNumberID,
                        (lt, l) => new { lt, l })
                        .Join(driverCatalog,
                        b => b.l.CatalogID,
                        b => b.CatalogID,
                        (c, b) => new { c, b })
                        .Where(lt => lt.c.lt.LuminaireCatalogNumber == strLuminaireNo)
                        .Select(b => new luminaire_catalog_number_list { CatalogID = b.b.CatalogID, MaxProgrammableLumens = b.c.l.MaxProgrammableLumens, MinProgrammableLumens = b.c.l.MinProgrammableLumens, DeltaProgrammableLumens = b.c.l.DeltaProgrammableLumens, I_LED_OfLumens_A = b.c.l.I_LED_OfLumens_A, I_LED_OfLumens_B = b.c.l.I_LED_OfLumens_B, I_LED_OfLumens_C = b.c.l.I_LED_OfLumens_C, I_LED_OfLumens_D = b.c.l.I_LED_OfLumens_D, LuminaireMinDimLevel = b.c.l.LuminaireMinDimLevel, LuminaireMinDimLevelExplanationID = b.c.l.LuminaireMinDimLevelExplanationID }).ToList();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion Get lumen output
    }
}
