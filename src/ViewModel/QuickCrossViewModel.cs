/*
 * Backs the quick-cross search screen: it fills the input-voltage and dimming pickers, tracks the
 * three bottom tabs, and turns the entered output current and power into a driver search. Picker
 * handlers store the chosen texts in strInputVoltage and strDimmingDesc. The output-current setter
 * recolors the search button. FnSearchButtonClicked reads all of these, picks candidate drivers by
 * the saved driver mode, and puts the matches in the static DriverList before pushing the result
 * page. The tab handlers share the app-wide CurrentStatus and StaticClass.strSettingFlag, and
 * "Quick Cross" messages from five other view models and pages send this view model back to the
 * Quick Cross tab.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ObriVan.Constants;
using ObriVan.Interfaces;
using ObriVan.Model;
using ObriVan.Resources;
using ObriVan.Services;
using ObriVan.View;
using ObriVan.Custom_Controls;

namespace ObriVan.ViewModel
{
    class QuickCrossViewModel : BaseViewModel
    {

        /// <summary>
        /// Set to the output current used in the search, as text, just before the result page is
        /// pushed; being static, it keeps the last search's value across instances.
        /// </summary>
        public static string OutPutCurrent;
        /// <summary>
        /// Holds the last search's matches. It is static, so all instances share one list, and each
        /// constructor replaces it with a new empty list; searches clear and refill it in place
        /// rather than replacing it.
        /// </summary>
        public static List<bllst_catalog_list> DriverList;
        private List<bllst_catalog_list> SearchDriverList;
        private List<bllst_catalog_list> AllDriverList;
        /// <summary>
        /// Filter texts passed to the driver search; each holds the picked entry or an empty string
        /// when a placeholder is picked, and stays null until its picker handler runs.
        /// </summary>
        public string strInputVoltage;
        public string strDimmingDesc;

        IPageNavigationService PageService;
        IDbHelper DbHelper;

        #region Command

        public ICommand HomeClicked { get; private set; }
        public ICommand QuickCrossClicked { get; private set; }
        public ICommand SettingsClicked { get; private set; }

        public ICommand BtnSearchClicked { get; private set; }

        #endregion

        #region Varibales

        public ObservableCollection<string> _DriverInputVoltageQC;
        public ObservableCollection<string> _DriverInputVoltageSelectedIndex;
        public ObservableCollection<string> _dimmingControlQC;
        public ObservableCollection<string> _dimmingControlSelectedIndex;
        public int _dimmingControlIndexQC;
        public bool _errorMessageMandatoryVisible;
        public bool _errorMessageVisible;
        #endregion
        #region public variable

        /// <summary>
        /// The start state marks Quick Cross as the selected tab: white text and icon for it, gray
        /// for Home and Settings, the same state FnQuickCrossClicked sets.
        /// </summary>
        public Color _HometxtColor = Color.LightGray;
        public Color _QuickCrosstxtColor = Color.White;
        public Color _SettingstxtColor = Color.LightGray;

        /// <summary>
        /// These resource lookups run while the object is built, so Application.Current and the
        /// named icon keys have to be available before the view model is created.
        /// </summary>
        public string _imgHome = (string)Xamarin.Forms.Application.Current.Resources["HomeGrayIcon"];
        public string _imgQuickCross = (string)Xamarin.Forms.Application.Current.Resources["QuickCrossWhiteIcon"];
        public string _imgSettings = (string)Xamarin.Forms.Application.Current.Resources["SettingsGrayIcon"];
        /// <summary>
        /// Guards FnSearchButtonClicked against running twice at once: it is cleared when a search
        /// starts and set back to true on each way out of the search.
        /// </summary>
        public bool SearchButtonEnable = true;

        #endregion

        public Color HometxtColor
        {
            get { return _HometxtColor; }
            set { _HometxtColor = value; OnPropertyChanged("HometxtColor"); }
        }

        public Color QuickCrosstxtColor
        {
            get { return _QuickCrosstxtColor; }
            set { _QuickCrosstxtColor = value; OnPropertyChanged("QuickCrosstxtColor"); }
        }

        public Color SettingstxtColor
        {
            get { return _SettingstxtColor; }
            set { _SettingstxtColor = value; OnPropertyChanged("SettingstxtColor"); }
        }

        public string imgHome
        {
            get { return _imgHome; }
            set { _imgHome = value; OnPropertyChanged("imgHome"); }
        }

        public string imgQuickCross
        {
            get { return _imgQuickCross; }
            set { _imgQuickCross = value; OnPropertyChanged("imgQuickCross"); }
        }

        public string imgSettings
        {
            get { return _imgSettings; }
            set { _imgSettings = value; OnPropertyChanged("imgSettings"); }
        }


        public ObservableCollection<string> DriverInputVoltageQC
        {
            get { return _DriverInputVoltageQC; }
            set { _DriverInputVoltageQC = value; OnPropertyChanged("DriverInputVoltageQC"); }
        }
        public ObservableCollection<string> DriverInputVoltageSelectedIndex
        {
            get { return _DriverInputVoltageSelectedIndex; }
            set { _DriverInputVoltageSelectedIndex = value; OnPropertyChanged("DriverInputVoltageSelectedIndex"); }
        }

        public ObservableCollection<string> DimmingControlQC
        {
            get { return _dimmingControlQC; }
            set { _dimmingControlQC = value; OnPropertyChanged("DimmingControlQC"); }
        }
        public ObservableCollection<string> DimmingControlSelectedIndex
        {
            get { return _dimmingControlSelectedIndex; }
            set { _dimmingControlSelectedIndex = value; OnPropertyChanged("DimmingControlSelectedIndex"); }
        }

        public int DimmingControlIndexQC
        {
            get { return _dimmingControlIndexQC; }
            set { _dimmingControlIndexQC = value; OnPropertyChanged("DimmingControlIndexQC"); }
        }

        /// <summary>
        /// The setter raises no change notice for this property; it only re-runs the validation
        /// that recolors the search button and hides the error messages.
        /// </summary>
        public string _txtdriverOutputCurrent = "";
        public string txtDriverOutputCurrent
        {
            get { return _txtdriverOutputCurrent; }
            set { _txtdriverOutputCurrent = value; FnDriverOutputCurrentValidation(); }
        }

        /// <summary>
        /// Starts as an empty string, not null, because the search regex-checks and trims it even
        /// when the user leaves it blank.
        /// </summary>
        public string _txtdriverOutputPower = "";

        public string txtDriverOutputPower
        {
            get { return _txtdriverOutputPower; }
            set { _txtdriverOutputPower = value; OnPropertyChanged("txtDriverOutputPower"); }
        }

        public Color _btnSearchbgColor = Color.LightGray;

        public Color BtnSearchbgColor
        {
            get { return _btnSearchbgColor; }
            set { _btnSearchbgColor = value; OnPropertyChanged("BtnSearchbgColor"); }
        }
        public Color _btnSearchTxtColor = Color.Black;


        public Color BtnSearchTxtColor
        {
            get { return _btnSearchTxtColor; }
            set { _btnSearchTxtColor = value; OnPropertyChanged("BtnSearchTxtColor"); }
        }

        /// <summary>
        /// Shown when search is tapped with no output current; hidden again as soon as a current is
        /// typed.
        /// </summary>
        public bool ErrorMessageMandatoryIsVisible
        {
            get { return _errorMessageMandatoryVisible; }
            set { _errorMessageMandatoryVisible = value; OnPropertyChanged("ErrorMessageMandatoryIsVisible"); }
        }


        /// <summary>
        /// Shown when the current or power ends in '-' or '.', or when either can't be parsed as a
        /// number.
        /// </summary>
        public bool ErrorMessageIsVisible
        {
            get { return _errorMessageVisible; }
            set { _errorMessageVisible = value; OnPropertyChanged("ErrorMessageIsVisible"); }
        }

        /// <summary>
        /// The picker collections are created before the two item-source methods fill them, since
        /// those methods add to whatever the properties hold. DriverList is reset here to a new
        /// empty list, which drops any results left from an earlier instance.
        /// </summary>
        public QuickCrossViewModel(IDbHelper dbHelper, PageService _PageService)
        {
           this.PageService = _PageService;
            this.DbHelper = dbHelper;
            DriverList = new List<bllst_catalog_list>();
            DriverInputVoltageQC = new ObservableCollection<string>();
            DimmingControlQC = new ObservableCollection<string>();
            HomeClicked = new Command(FnHomeClicked);
            QuickCrossClicked = new Command(FnQuickCrossClicked);
            SettingsClicked = new Command(FnSettingsClicked);
            BtnSearchClicked = new Command(FnSearchButtonClicked);
            FnGetDriverInputVoltageItemSource();
            FnGetDimmingControlItemSource();
            FnSelectQuickCrossTabAfterBackClicked();
        }
        /// <summary>
        /// Listens for a "Quick Cross" message from five sender types and selects this tab on each
        /// one. Unsubscribing first keeps a single handler per sender type for this instance if the
        /// method is called again; any exception is swallowed.
        /// </summary>
        private void FnSelectQuickCrossTabAfterBackClicked()
        {
            try
            {
                MessagingCenter.Unsubscribe<SettingPopUpPage>(this, "Quick Cross");
                MessagingCenter.Subscribe<SettingPopUpPage>(this, "Quick Cross", (args) =>
                {
                    FnQuickCrossClicked();
                });
                MessagingCenter.Unsubscribe<DriverListViewModel>(this, "Quick Cross");
                MessagingCenter.Subscribe<DriverListViewModel>(this, "Quick Cross", (args) =>
                {
                    FnQuickCrossClicked();

                });
                MessagingCenter.Unsubscribe<ProgrammingOptionsViewModel>(this, "Quick Cross");
                MessagingCenter.Subscribe<ProgrammingOptionsViewModel>(this, "Quick Cross", (args) =>
                {
                    FnQuickCrossClicked();

                });
                MessagingCenter.Unsubscribe<FieldAdjustableLuminairesViewModel>(this, "Quick Cross");
                MessagingCenter.Subscribe<FieldAdjustableLuminairesViewModel>(this, "Quick Cross", (args) =>
                {
                    FnQuickCrossClicked();
                });
                MessagingCenter.Unsubscribe<HelpViewModel>(this, "Quick Cross");
                MessagingCenter.Subscribe<HelpViewModel>(this, "Quick Cross", (args) =>
                {
                    FnQuickCrossClicked();
                });
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Marks Home as the selected tab, then pushes a new HomePage only when the app status is
        /// not already READ, so a repeated tap doesn't push a second page. The status is set to
        /// READ before the await, so a tap made during navigation already sees READ and stops.
        /// </summary>
        private async void FnHomeClicked()
        {
            try
            {
                StaticClass.strSettingFlag = "Home";
                HometxtColor = Color.White;
                QuickCrosstxtColor = Color.LightGray;
                SettingstxtColor = Color.LightGray;

                imgHome = (string)Xamarin.Forms.Application.Current.Resources["HomeWhiteIcon"];
                imgQuickCross = (string)Xamarin.Forms.Application.Current.Resources["QuickCrossGrayIcon"];
                imgSettings = (string)Xamarin.Forms.Application.Current.Resources["SettingsGrayIcon"];

                if ((Xamarin.Forms.Application.Current as App).CurrentStatus != StaticClass.ReadWriteStatus.READ)
                {
                    (Xamarin.Forms.Application.Current as App).CurrentStatus = StaticClass.ReadWriteStatus.READ;
                    await PageService.PushAsync(new HomePage());
                }


            }
            catch
            {

            }
        }

        #region Quick Cross tab clicked
        /// <summary>
        /// Only recolors the tabs and sets the flag and app status to Quick Cross; no navigation
        /// happens here. The message handlers registered in FnSelectQuickCrossTabAfterBackClicked
        /// call this method too.
        /// </summary>
        private void FnQuickCrossClicked()
        {
            try
            {
                StaticClass.strSettingFlag = "Quick Cross";
                HometxtColor = Color.LightGray;
                QuickCrosstxtColor = Color.White;
                SettingstxtColor = Color.LightGray;

                imgHome = (string)Xamarin.Forms.Application.Current.Resources["HomeGrayIcon"];
                imgQuickCross = (string)Xamarin.Forms.Application.Current.Resources["QuickCrossWhiteIcon"];
                imgSettings = (string)Xamarin.Forms.Application.Current.Resources["SettingsGrayIcon"];

                (Xamarin.Forms.Application.Current as App).CurrentStatus = StaticClass.ReadWriteStatus.QUICK_CROSS;
            }
            catch
            {

            }
        }
        #endregion

        #region settings tab clicked
        /// <summary>
        /// Selects Settings and opens SettingPopUpPage as a popup only when the status isn't
        /// already SETTING. Unlike the other two tab handlers, it leaves StaticClass.strSettingFlag
        /// unchanged.
        /// </summary>
        private async void FnSettingsClicked()
        {
            try
            {
                HometxtColor = Color.LightGray;
                QuickCrosstxtColor = Color.LightGray;
                SettingstxtColor = Color.White;

                imgHome = (string)Xamarin.Forms.Application.Current.Resources["HomeGrayIcon"];
                imgQuickCross = (string)Xamarin.Forms.Application.Current.Resources["QuickCrossGrayIcon"];
                imgSettings = (string)Xamarin.Forms.Application.Current.Resources["SettingsWhiteIcon"];


                if ((Xamarin.Forms.Application.Current as App).CurrentStatus != StaticClass.ReadWriteStatus.SETTING)
                {
                    (Xamarin.Forms.Application.Current as App).CurrentStatus = StaticClass.ReadWriteStatus.SETTING;
                    await PageService.RgPopUpPushAsync(new SettingPopUpPage());
                }
            }
            catch
            {

            }
        }
        #endregion

        #region Operation


        /// <summary>
        /// Runs on every change to the output-current text. Any non-empty text, even spaces, turns
        /// the button dark blue with white text and hides both error messages. Empty or null text
        /// returns the button to gray and black but leaves any shown error as it was.
        /// </summary>
        private void FnDriverOutputCurrentValidation()
        {
            try
            {
                if (!string.IsNullOrEmpty(txtDriverOutputCurrent))
                {
                    BtnSearchbgColor = (Color)Xamarin.Forms.Application.Current.Resources["DarkBlue"];
                    BtnSearchTxtColor = Color.White;
                    ErrorMessageMandatoryIsVisible = false;
                    ErrorMessageIsVisible = false;
                }

                else
                {
                    BtnSearchbgColor = Color.LightGray;
                    BtnSearchTxtColor = Color.Black;
                }

                OnPropertyChanged("FnDriverOutputCurrentValidation");
            }
            catch
            {
            }
        }

        /// <summary>
        /// The placeholder goes in first at index 0 and the database values follow, so picker index
        /// n maps to entry n-1 of GetInputVoltage. A null result leaves only the placeholder.
        /// </summary>
        private void FnGetDriverInputVoltageItemSource()
        {
            try
            {
                DriverInputVoltageQC.Add("[Select a Voltage Range...]");
                var inputVoltages = DbHelper.GetInputVoltage();
                if (inputVoltages != null)
                {
                    foreach (string s in inputVoltages)
                    {
                        DriverInputVoltageQC.Add(s);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Picker values are set
        /// </summary>
        private void FnGetDimmingControlItemSource()
        {
            try
            {
                // The placeholder sits at index 0, followed by the StaticClass.GetDimmerList
                // entries in their order.
                DimmingControlQC.Add("[Select a Dimming Control...]");
                var dimmerList = StaticClass.GetDimmerList();
                if (dimmerList != null)
                {
                    foreach (string s in dimmerList)
                    {
                        DimmingControlQC.Add(s);
                    }
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Input Voltage Selected Item
        /// </summary>
        /// <param name="SelectedIndex"></param>
        public void FnInputVoltageSelectedItem(int SelectedIndex)
        {
            try
            {
                // Index 0 is the placeholder and clears the filter; for example, index 2 stores
                // the second voltage from the database. An out-of-range index such as -1 throws
                // inside the try, is swallowed, and leaves the previous value in place.
                if (SelectedIndex != 0)
                {
                    if (DriverInputVoltageQC.Count > 0)
                    {
                        strInputVoltage = DriverInputVoltageQC[SelectedIndex];
                    }
                }
                else
                    strInputVoltage = "";
            }
            catch
            {

            }
        }

        /// <summary>
        /// Dimming Selected Item
        /// </summary>
        /// <param name="SelectedIndex"></param>
        public void FnDimmingSelectedItem(int SelectedIndex)
        {
            try
            {
                // Both index 0 (the placeholder) and index 1 (the first dimmer list entry) clear
                // the filter; only index 2 and up store the picked text, so index 3 stores the
                // third dimmer entry.
                if (SelectedIndex > 1)
                {
                    //Assigining all dimming control to strDimmingDesc
                    if (DimmingControlQC.Count > 0)
                    {

                        strDimmingDesc = DimmingControlQC[SelectedIndex];
                    }
                }
                else
                    strDimmingDesc = "";
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs the search. On success, DriverList is filled for the chosen mode, the result page
        /// is pushed and the loading popup is removed. Any exception pops the popup and turns the
        /// button back on; a number that can't be read also shows its message.
        /// </summary>
        public async void FnSearchButtonClicked()
        {
            try
            {
                if (SearchButtonEnable == true)
                {
                    // Cleared before the first await, so a second tap made while the search is
                    // running fails the check above and does nothing.
                    SearchButtonEnable = false;
                    double dOutputCurrent = 0;
                    double dOutputPower = 0;
                    if (!string.IsNullOrEmpty(txtDriverOutputCurrent))
                    {
                        // Rejects text whose end is one or more '-' or '.' characters: "6." and
                        // "6-" fail here, while "6.5" passes. Only the ending is checked; a bad
                        // middle is left to the FormatException handler below.
                        if (!Regex.IsMatch(txtDriverOutputCurrent, @"[-.]+$") && !Regex.IsMatch(txtDriverOutputPower, @"[-.]+$"))
                        {

                            ErrorMessageIsVisible = false;
                            // The loading popup goes up only after this check passes, and the
                            // later paths remove it again with RgPopAsync.
                            await PageService.RgPopUpPushAsync(new CustomActivityIndicator());
                            ErrorMessageMandatoryIsVisible = false;

                            if (!string.IsNullOrEmpty(txtDriverOutputCurrent.Trim()))
                            {
                                dOutputCurrent = Convert.ToDouble(txtDriverOutputCurrent.Trim());
                            }
                            else
                            {
                                dOutputCurrent = 0;
                            }

                            if (!string.IsNullOrEmpty(txtDriverOutputPower.Trim()))
                            {
                                dOutputPower = Convert.ToDouble(txtDriverOutputPower.Trim());
                            }
                            else
                            {
                                dOutputPower = 0;
                            }

                            // Only the first settings row returned for id 1 is used. With no row,
                            // no mode branch runs and DriverList keeps what the previous search
                            // left in it, and the result page is still pushed.
                            var settings = DbHelper.GetSettingsClasses(1).FirstOrDefault();

                            List<bllst_catalog_list> searchList = new List<bllst_catalog_list>();
                            if (settings != null)
                            {
                                switch (settings.Driver_Options)
                                {
                                    // Normal driver selection mode
                                    case (int)StaticClass.DriverOptionsModeType.NormalDriverMode:
                                        // Normal mode: the candidates are drivers with the normal
                                        // display status. If no drivers exist, the search runs on
                                        // an empty candidate list. When nothing matches, the user
                                        // is asked whether to search every driver: Yes reruns the
                                        // search over the full list, and No leaves DriverList
                                        // empty.
                                        if (DbHelper.CheckTableExistsOrNot(nameof(SettingsClass)))
                                        {
                                            var driverList = DbHelper.GetDriverList();
                                            if (driverList.Count > 0)
                                            {
                                                searchList = driverList.Where(x => x.ProductDisplayStatusID == (int)StaticClass.ProductDisplayStatusEnum.Nomal_Display).ToList();
                                            }

                                            var driverSearchResult = DbHelper.GetDriverSearchResult(strInputVoltage, dOutputCurrent, dOutputPower, strDimmingDesc, searchList);
                                            if (driverSearchResult != null && driverSearchResult.Count > 0)
                                            {
                                                // The list is cleared and refilled in place, so the
                                                // same static list object carries the new results.
                                                DriverList.Clear();
                                                DriverList.AddRange(driverSearchResult);
                                            }
                                            else
                                            {
                                                bool searchAllDrivers = await PageService.DisplayAlert(AppResources.ALERT, AppResources.NO_MATCHING_DRIVER_WARNNING, AppResources.YES, AppResources.NO);
                                                if (searchAllDrivers == true)
                                                {
                                                    // The wider search passes the full driver list with
                                                    // no display-status filter; a null result leaves
                                                    // DriverList empty.
                                                    var allDriversSearchResult = DbHelper.GetDriverSearchResult(strInputVoltage, dOutputCurrent, dOutputPower, strDimmingDesc, DbHelper.GetDriverList());
                                                    DriverList.Clear();
                                                    if (allDriversSearchResult != null)
                                                        DriverList.AddRange(allDriversSearchResult);
                                                }
                                                else DriverList.Clear();
                                            }

                                        }
                                        break;

                                    // Preferred only mode
                                    case (int)StaticClass.DriverOptionsModeType.PreferedDriverMode:
                                        if (DbHelper.CheckTableExistsOrNot(nameof(SettingsClass)))
                                        {
                                            // Preferred mode searches only the preferred dimmer's
                                            // drivers. Unlike the other modes, it offers no wider search
                                            // when nothing matches.
                                            var driverList = DbHelper.GetDriverList();
                                            // If the driver list is empty, this branch runs no
                                            // search and leaves DriverList as it was.
                                            if (driverList.Count > 0)
                                            {
                                                searchList = driverList.Where(x => x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                                                var driverSearchResult = DbHelper.GetDriverSearchResult(strInputVoltage, dOutputCurrent, dOutputPower, strDimmingDesc, searchList);
                                                if (driverSearchResult != null && driverSearchResult.Count > 0)
                                                {
                                                    DriverList.Clear();
                                                    DriverList.AddRange(driverSearchResult);
                                                }
                                                else DriverList.Clear();
                                            }
                                        }
                                        break;

                                    case (int)StaticClass.DriverOptionsModeType.CustomDriverMode:
                                        if (DbHelper.CheckTableExistsOrNot(nameof(SettingsClass)))
                                        {
                                            // Custom mode: the candidates are built with one
                                            // catalog lookup per selected custom driver, by its
                                            // CatalogID, in the order GetCustomDriverList returns
                                            // them. With none selected, the search runs on an
                                            // empty list and the user gets the wider-search
                                            // prompt.
                                            var selectedCustomDrivers = DbHelper.GetCustomDriverList().Where(x => x.CustomDriver_selected == true).ToList();
                                            foreach (var item in selectedCustomDrivers)
                                            {
                                                searchList.Add(DbHelper.GetDriverFromCatalogNumber(item.CatalogID));
                                            }

                                            var driverSearchResult = DbHelper.GetDriverSearchResult(strInputVoltage, dOutputCurrent, dOutputPower, strDimmingDesc, searchList);
                                            if (driverSearchResult != null && driverSearchResult.Count > 0)
                                            {
                                                DriverList.Clear();
                                                DriverList.AddRange(driverSearchResult);
                                            }
                                            else
                                            {
                                                bool searchAllDrivers = await PageService.DisplayAlert(AppResources.ALERT, AppResources.NO_MATCHING_DRIVER_WARNNING, AppResources.YES, AppResources.NO);
                                                if (searchAllDrivers == true)
                                                {
                                                    var allDriversSearchResult = DbHelper.GetDriverSearchResult(strInputVoltage, dOutputCurrent, dOutputPower, strDimmingDesc, DbHelper.GetDriverList());
                                                    DriverList.Clear();
                                                    if (allDriversSearchResult != null)
                                                        DriverList.AddRange(allDriversSearchResult);
                                                }
                                                else
                                                    DriverList.Clear();
                                            }

                                        }
                                        break;

                                }

                            }

                            // The current used in the search is stored as text in OutPutCurrent,
                            // then the result page is pushed, and only after that is the loading
                            // popup removed.
                            if (DriverList != null)
                            {
                                OutPutCurrent = dOutputCurrent.ToString();
                                await PageService.PushAsync(new QuickCrossResultPage());
                                await PageService.RgPopAsync();
                            }
                            else
                            {
                                await PageService.RgPopAsync();
                            }
                            SearchButtonEnable = true;
                        }
                        else
                        {
                            // Reached when either field ends in '-' or '.'; no popup was shown on
                            // this path, so none is popped.
                            ErrorMessageIsVisible = true;
                            SearchButtonEnable = true;
                        }


                    }
                    else
                    {
                        // The output current is empty: the mandatory-field message shows and no
                        // search runs.
                        ErrorMessageMandatoryIsVisible = true;
                        SearchButtonEnable = true;
                    }
                }

            }
            catch (FormatException)
            {
                // Text such as "6-00" passes the ending check but is no number.
                await PageService.RgPopAsync();
                // Parsing happens after the popup is pushed, so the popup is removed before the
                // error message shows.
                ErrorMessageIsVisible = true;
                SearchButtonEnable = true;
            }
            catch
            {
                // Any other exception removes the popup and re-enables the button without showing
                // a message.
                await PageService.RgPopAsync();
                SearchButtonEnable = true;
            }
        }

        /// <summary>
        /// Returns candidate drivers for the saved driver mode: normal-display drivers for normal
        /// mode and preferred-dimmer drivers for preferred mode, taken from the first settings row
        /// that yields a list. It gives null for custom mode, a missing table or row, empty driver
        /// lists, unknown modes, or any exception. It clears the shared DriverList before choosing,
        /// so calling it discards the last search's results.
        /// </summary>
        private List<bllst_catalog_list> GetDriverOptionAccordingToSetting()
        {
            try
            {
                // The table name is written here as a literal string; the search above checks the
                // same name through nameof(SettingsClass).
                if (DbHelper.CheckTableExistsOrNot("SettingsClass"))
                {
                    List<SettingsClass> result = DbHelper.GetSettingsClasses(1);
                    if (result.Count > 0)
                    {
                        if (DriverList.Count > 0)
                        {
                            DriverList.Clear();
                        }

                        foreach (var settingsItem in result)
                        {
                            switch (settingsItem.Driver_Options)
                            {
                                case (int)StaticClass.DriverOptionsModeType.NormalDriverMode:
                                    var driverList = DbHelper.GetDriverList();
                                    if (driverList.Count > 0)
                                    {
                                        return driverList.Where(x => x.ProductDisplayStatusID == (int)StaticClass.ProductDisplayStatusEnum.Nomal_Display).ToList();
                                    }
                                    break;

                                case (int)StaticClass.DriverOptionsModeType.PreferedDriverMode:
                                    var driverListPreferedDriver = DbHelper.GetDriverList();
                                    if (driverListPreferedDriver.Count > 0)
                                    {
                                        return driverListPreferedDriver.Where(x => x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                                    }
                                    break;
                                case (int)StaticClass.DriverOptionsModeType.CustomDriverMode:
                                    var driverListCustomDriver = DbHelper.GetCustomDriverList();
                                    if (driverListCustomDriver.Count > 0)
                                    {
                                        return null;
                                    }
                                    else
                                    {
                                        return null;
                                    }
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }

                }
                else
                {
                    return null;
                }

            }
            catch
            {
                return null;
            }
            return null;
        }

        #endregion
    }
}
