/*
 * Declares the database queries the app uses: driver catalog lookups and searches, dimmer and
 * driver-can rows, configurable items per catalog ID, settings rows, the custom driver list and
 * luminaire catalog lookups. The boolean members report their result as true or false. Two
 * GetDriverSearchResult overloads take the same four filters.
 */
using System.Collections.Generic;
using ObriVan.Model;

namespace ObriVan.Interfaces {
    public interface IDbHelper {
        bllst_catalog_list GetDriverDetailsByDriverName(string driverName);

        bllst_catalog_list GetDriverFromCatalogNumber(int catalogId);

        List<string> GetInputVoltage();

        List<string> GetDimmingControl();

        List<bllst_catalog_list> GetDriverSearchResult(string driverInputVoltage, double outputCurrent, double outputPower, string dimmingControl);

        List<driver_can> Getdrivercan(int driverCanId);

        List<dimmer> GetDimmerValue(int dimmerId);

        List<configurable_item_per_driver> GetItemsConfigurableForDriver(int catalogId);

        List<bllst_catalog_list> GetDriverList();

        bool FnSaveSettingOptions(int driverOptions, string optionName);

        List<SettingsClass> GetSettingOptionsList();

        bool FnSaveCustomDriverList(bllst_catalog_list driver, bool isToggle);

        List<CustomDriverListTable> GetCustomDriverList();

        bool FnResetCustomDriverTable();

        List<SettingsClass> GetSettingsClasses(int settingId);

        bool CheckTableExistsOrNot(string strTableName);

        double GetClosestMaxVoltage(double maxVoltage);

        Dictionary<int, string> GetInterfaceIds();

        List<string> FnLuminairesCatalogNo();

        List<string> FnDriverCatalogNo(string strLuminaireNo);

        List<luminaire_catalog_number_list> FnLumenOutput(string strLuminaireNo);

        /// <summary>
        /// The second overload adds searchList, a list of drivers supplied by the caller, to the
        /// same four filters.
        /// </summary>
        List<bllst_catalog_list> GetDriverSearchResult(string driverInputVoltage, double outputCurrent, double outputPower ,string dimmingControl, List<bllst_catalog_list> searchList);
    }
}
