/*
 * Runs the Home page's Read and Write tabs and its bottom bar. Each tab change goes through
 * FnShowTab, which replaces WriteData with an empty model, clears the fields and calls
 * FnHomeSelected. FnHomeSelected hands App the tab's status and that model, so App reads and
 * writes the same object this view model edits. On the Write tab, FnLoadDriver sets each control's
 * range and default from the chosen driver's configurable items, and the Fn…Changed handlers keep
 * the bound properties and WriteData in step. The command lambdas drop control events while Read
 * is selected, but FnShowTagData calls the handlers directly to show a read tag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObriVan.Constants;
using ObriVan.Interfaces;
using ObriVan.Model;
using ObriVan.Services;
using ObriVan.View;
using Xamarin.Forms;

namespace ObriVan.ViewModel
{
    /// <summary>
    /// View model for the Home page: the Read and Write tabs, the bottom bar and the driver settings
    /// that ReadWriteCustomControl shows. The Read tab shows what a tag holds; on the Write tab each
    /// change goes into App.WriteData, which App writes to the next tag held to the phone.
    /// </summary>
    class HomePageViewModel : BaseViewModel
    {
        private readonly IPageNavigationService PageService;
        private readonly IDbHelper DbHelper;
        /// <summary>
        /// While the Read tab is selected the fields only show what a tag holds, so the handlers
        /// of the control leave them alone.
        /// </summary>
        private bool IsReadTab = true;
        /// <summary>
        /// The driver whose ranges are shown. ToCurrent scales by its maximum current, and
        /// FnDriverSelected compares against it to skip a reload. FnShowTab clears it on every tab
        /// change.
        /// </summary>
        private bllst_catalog_list CurrentDriver;
        /// <summary>
        /// The settings of the Write tab, put in App.WriteData whenever Home is selected, also
        /// after another page wrote its own there.
        /// </summary>
        private WriteNFCModel WriteData = new WriteNFCModel();
        /// <summary>
        /// Set while one dimming dropdown follows the other, so the follower's change does not
        /// come back to the one the user moved.
        /// </summary>
        private bool IsSyncingDimmingLevel;
        /// <summary>
        /// Top of the dimming levels on the driver's 0..65535 scale, taken from the trim floor
        /// item. The value 65535 means the driver's full current. FnOutputCurrentChanged uses it to
        /// cap the dimming percentages.
        /// </summary>
        private int DimmingMaxBinaryValue = 65535;

        /// <summary>
        /// Raised with true after the tab's fields are reset, so listeners see the cleared state.
        /// </summary>
        public event EventHandler<bool> ReadSelectEvent;
        public event EventHandler<bool> WriteSelectEvent;

        #region Command

        public ICommand SelectReadCommand { get; private set; }
        public ICommand SelectWriteCommand { get; private set; }
        public ICommand HomeClicked { get; private set; }
        public ICommand QuickCrossClicked { get; private set; }
        public ICommand SettingsClicked { get; private set; }
        public ICommand PageAppearingCommand { get; private set; }
        public ICommand PageDisappearingCommand { get; private set; }
        public ICommand DriverSelectionChangeCommand { get; private set; }
        public ICommand OutputCurrentUnfocusedCommand { get; private set; }
        public ICommand DimmingPercentageDropdownSelectionChangeCommand { get; private set; }
        public ICommand DimmingCurrentDropdownSelectionChangeCommand { get; private set; }
        public ICommand DimmingCurveSelectionChangeCommand { get; private set; }
        public ICommand FullBrightVoltageDropdownSelectionChangeCommand { get; private set; }
        public ICommand MinDimControlVoltageDropdownSelectionChangeCommand { get; private set; }
        public ICommand DimToOffControlVoltageDropdownSelectionChangeCommand { get; private set; }
        public ICommand FullBrightVoltageSliderValueChangedCommand { get; private set; }
        public ICommand MinDimControlVoltageSliderValueChangedCommand { get; private set; }
        public ICommand DimToOffControlVoltageSliderValueChangedCommand { get; private set; }

        #endregion

        #region Properties

        public Color _ReadTabCurrentColor;
        public Color ReadTabCurrentColor
        {
            get { return _ReadTabCurrentColor; }
            set { _ReadTabCurrentColor = value; OnPropertyChanged("ReadTabCurrentColor"); }
        }

        public Color _WriteTabCurrentColor;
        public Color WriteTabCurrentColor
        {
            get { return _WriteTabCurrentColor; }
            set { _WriteTabCurrentColor = value; OnPropertyChanged("WriteTabCurrentColor"); }
        }

        public string _ReadTabImageSource;
        public string ReadTabImageSource
        {
            get { return _ReadTabImageSource; }
            set { _ReadTabImageSource = value; OnPropertyChanged("ReadTabImageSource"); }
        }

        public string _WriteTabImageSource;
        public string WriteTabImageSource
        {
            get { return _WriteTabImageSource; }
            set { _WriteTabImageSource = value; OnPropertyChanged("WriteTabImageSource"); }
        }

        public Color _HometxtColor = Color.White;
        public Color HometxtColor
        {
            get { return _HometxtColor; }
            set { _HometxtColor = value; OnPropertyChanged("HometxtColor"); }
        }

        public Color _QuickCrosstxtColor = Color.LightGray;
        public Color QuickCrosstxtColor
        {
            get { return _QuickCrosstxtColor; }
            set { _QuickCrosstxtColor = value; OnPropertyChanged("QuickCrosstxtColor"); }
        }

        public Color _SettingstxtColor = Color.LightGray;
        public Color SettingstxtColor
        {
            get { return _SettingstxtColor; }
            set { _SettingstxtColor = value; OnPropertyChanged("SettingstxtColor"); }
        }

        public string _imgHome = (string)Application.Current.Resources["HomeWhiteIcon"];
        public string imgHome
        {
            get { return _imgHome; }
            set { _imgHome = value; OnPropertyChanged("imgHome"); }
        }

        public string _imgQuickCross = (string)Application.Current.Resources["QuickCrossGrayIcon"];
        public string imgQuickCross
        {
            get { return _imgQuickCross; }
            set { _imgQuickCross = value; OnPropertyChanged("imgQuickCross"); }
        }

        public string _imgSettings = (string)Application.Current.Resources["SettingsGrayIcon"];
        public string imgSettings
        {
            get { return _imgSettings; }
            set { _imgSettings = value; OnPropertyChanged("imgSettings"); }
        }

        public ObservableCollection<string> _DriverList = new ObservableCollection<string>();
        public ObservableCollection<string> DriverList
        {
            get { return _DriverList; }
            set { _DriverList = value; OnPropertyChanged("DriverList"); }
        }

        public string _DriverName;
        public string DriverName
        {
            get { return _DriverName; }
            set { _DriverName = value; OnPropertyChanged("DriverName"); }
        }

        public bool _IsDropdownEnable;
        public bool IsDropdownEnable
        {
            get { return _IsDropdownEnable; }
            set { _IsDropdownEnable = value; OnPropertyChanged("IsDropdownEnable"); }
        }

        public Color _TextColor = Color.Black;
        public Color TextColor
        {
            get { return _TextColor; }
            set { _TextColor = value; OnPropertyChanged("TextColor"); }
        }

        public string _OutputCurrentListSelectedItem;
        public string OutputCurrentListSelectedItem
        {
            get { return _OutputCurrentListSelectedItem; }
            set { _OutputCurrentListSelectedItem = value; OnPropertyChanged("OutputCurrentListSelectedItem"); }
        }

        public bool _IsOutputCurrentReadOnly;
        public bool IsOutputCurrentReadOnly
        {
            get { return _IsOutputCurrentReadOnly; }
            set { _IsOutputCurrentReadOnly = value; OnPropertyChanged("IsOutputCurrentReadOnly"); }
        }

        public double _MinOutputCurrent;
        public double MinOutputCurrent
        {
            get { return _MinOutputCurrent; }
            set { _MinOutputCurrent = value; OnPropertyChanged("MinOutputCurrent"); }
        }

        public double _MaxOutputCurrent;
        public double MaxOutputCurrent
        {
            get { return _MaxOutputCurrent; }
            set { _MaxOutputCurrent = value; OnPropertyChanged("MaxOutputCurrent"); }
        }

        public bool _OutputCurrentErrorVisibility;
        public bool OutputCurrentErrorVisibility
        {
            get { return _OutputCurrentErrorVisibility; }
            set { _OutputCurrentErrorVisibility = value; OnPropertyChanged("OutputCurrentErrorVisibility"); }
        }

        public ObservableCollection<string> _DimmingPercentageList = new ObservableCollection<string>();
        public ObservableCollection<string> DimmingPercentageList
        {
            get { return _DimmingPercentageList; }
            set { _DimmingPercentageList = value; OnPropertyChanged("DimmingPercentageList"); }
        }

        public string _DimmingPercentage;
        public string DimmingPercentage
        {
            get { return _DimmingPercentage; }
            set { _DimmingPercentage = value; OnPropertyChanged("DimmingPercentage"); }
        }

        public ObservableCollection<string> _DimLevelItemSource = new ObservableCollection<string>();
        public ObservableCollection<string> DimLevelItemSource
        {
            get { return _DimLevelItemSource; }
            set { _DimLevelItemSource = value; OnPropertyChanged("DimLevelItemSource"); }
        }

        public string _DimmingLevelValue;
        public string DimmingLevelValue
        {
            get { return _DimmingLevelValue; }
            set { _DimmingLevelValue = value; OnPropertyChanged("DimmingLevelValue"); }
        }

        public ObservableCollection<string> _DimmingCurveList = new ObservableCollection<string>();
        public ObservableCollection<string> DimmingCurveList
        {
            get { return _DimmingCurveList; }
            set { _DimmingCurveList = value; OnPropertyChanged("DimmingCurveList"); }
        }

        public string _DimmingCurveSelectedItem;
        public string DimmingCurveSelectedItem
        {
            get { return _DimmingCurveSelectedItem; }
            set { _DimmingCurveSelectedItem = value; OnPropertyChanged("DimmingCurveSelectedItem"); }
        }

        public bool _IsEnable;
        public bool IsEnable
        {
            get { return _IsEnable; }
            set { _IsEnable = value; OnPropertyChanged("IsEnable"); }
        }

        public bool _IsDimmingCurveVisible = true;
        public bool IsDimmingCurveVisible
        {
            get { return _IsDimmingCurveVisible; }
            set { _IsDimmingCurveVisible = value; OnPropertyChanged("IsDimmingCurveVisible"); }
        }

        public double _MinFullBrightVoltage;
        public double MinFullBrightVoltage
        {
            get { return _MinFullBrightVoltage; }
            set { _MinFullBrightVoltage = value; OnPropertyChanged("MinFullBrightVoltage"); }
        }

        public double _MaxFullBrightVoltage = 1;
        public double MaxFullBrightVoltage
        {
            get { return _MaxFullBrightVoltage; }
            set { _MaxFullBrightVoltage = value; OnPropertyChanged("MaxFullBrightVoltage"); }
        }

        public double _FullBrightVoltageValue;
        public double FullBrightVoltageValue
        {
            get { return _FullBrightVoltageValue; }
            set { _FullBrightVoltageValue = value; OnPropertyChanged("FullBrightVoltageValue"); }
        }

        public ObservableCollection<string> _FullBrightVoltageItemSource = new ObservableCollection<string>();
        public ObservableCollection<string> FullBrightVoltageItemSource
        {
            get { return _FullBrightVoltageItemSource; }
            set { _FullBrightVoltageItemSource = value; OnPropertyChanged("FullBrightVoltageItemSource"); }
        }

        public string _SelectedFullBrightVoltage;
        public string SelectedFullBrightVoltage
        {
            get { return _SelectedFullBrightVoltage; }
            set { _SelectedFullBrightVoltage = value; OnPropertyChanged("SelectedFullBrightVoltage"); }
        }

        public double _MinValueOfMinDimControlVoltage;
        public double MinValueOfMinDimControlVoltage
        {
            get { return _MinValueOfMinDimControlVoltage; }
            set { _MinValueOfMinDimControlVoltage = value; OnPropertyChanged("MinValueOfMinDimControlVoltage"); }
        }

        public double _MaxValueOfMinDimControlVoltage = 1;
        public double MaxValueOfMinDimControlVoltage
        {
            get { return _MaxValueOfMinDimControlVoltage; }
            set { _MaxValueOfMinDimControlVoltage = value; OnPropertyChanged("MaxValueOfMinDimControlVoltage"); }
        }

        public double _MinDimControlVoltageValue;
        public double MinDimControlVoltageValue
        {
            get { return _MinDimControlVoltageValue; }
            set { _MinDimControlVoltageValue = value; OnPropertyChanged("MinDimControlVoltageValue"); }
        }

        public ObservableCollection<string> _MinDimControlVoltageItemSource = new ObservableCollection<string>();
        public ObservableCollection<string> MinDimControlVoltageItemSource
        {
            get { return _MinDimControlVoltageItemSource; }
            set { _MinDimControlVoltageItemSource = value; OnPropertyChanged("MinDimControlVoltageItemSource"); }
        }

        public string _SelectedMinDimVoltage;
        public string SelectedMinDimVoltage
        {
            get { return _SelectedMinDimVoltage; }
            set { _SelectedMinDimVoltage = value; OnPropertyChanged("SelectedMinDimVoltage"); }
        }

        public double _MinDimOffControlVoltage;
        public double MinDimOffControlVoltage
        {
            get { return _MinDimOffControlVoltage; }
            set { _MinDimOffControlVoltage = value; OnPropertyChanged("MinDimOffControlVoltage"); }
        }

        public double _MaxDimOffControlVoltage = 1;
        public double MaxDimOffControlVoltage
        {
            get { return _MaxDimOffControlVoltage; }
            set { _MaxDimOffControlVoltage = value; OnPropertyChanged("MaxDimOffControlVoltage"); }
        }

        public double _DimToOffVoltageValue;
        public double DimToOffVoltageValue
        {
            get { return _DimToOffVoltageValue; }
            set { _DimToOffVoltageValue = value; OnPropertyChanged("DimToOffVoltageValue"); }
        }

        public ObservableCollection<string> _DimToOffControlVoltageItemSource = new ObservableCollection<string>();
        public ObservableCollection<string> DimToOffControlVoltageItemSource
        {
            get { return _DimToOffControlVoltageItemSource; }
            set { _DimToOffControlVoltageItemSource = value; OnPropertyChanged("DimToOffControlVoltageItemSource"); }
        }

        public string _SelectedDimToOffControlVoltage;
        public string SelectedDimToOffControlVoltage
        {
            get { return _SelectedDimToOffControlVoltage; }
            set { _SelectedDimToOffControlVoltage = value; OnPropertyChanged("SelectedDimToOffControlVoltage"); }
        }

        #endregion

        public HomePageViewModel(IDbHelper dbHelper, PageService _PageService)
        {
            PageService = _PageService;
            DbHelper = dbHelper;
            SelectReadCommand = new Command(FnReadSelected);
            SelectWriteCommand = new Command<bllst_catalog_list>(FnWriteSelected);
            HomeClicked = new Command(FnHomeSelected);
            QuickCrossClicked = new Command(FnQuickCrossClicked);
            SettingsClicked = new Command(FnSettingsClicked);
            PageAppearingCommand = new Command(FnPageAppearing);
            PageDisappearingCommand = new Command(FnPageDisappearing);
            DriverSelectionChangeCommand = new Command<string>((x) => { if (!IsReadTab) FnDriverSelected(x); });
            OutputCurrentUnfocusedCommand = new Command<string>((x) => { if (!IsReadTab) FnOutputCurrentChanged(x); });
            DimmingPercentageDropdownSelectionChangeCommand = new Command<string>((x) => { if (!IsReadTab) FnDimmingPercentageChanged(x); });
            DimmingCurrentDropdownSelectionChangeCommand = new Command<string>((x) => { if (!IsReadTab) FnDimmingCurrentChanged(x); });
            // The curve goes straight into WriteData; no other control follows it.
            DimmingCurveSelectionChangeCommand = new Command<string>((x) => { if (!IsReadTab) WriteData.DimmingCurveSelection = x; });
            // Dropdown items are strings in volts. A value that does not parse, such as null while
            // a list is cleared, is ignored. Both the dropdown and the slider of a voltage end in
            // the same handler, which sets both, so they always show the same value.
            FullBrightVoltageDropdownSelectionChangeCommand = new Command<string>((x) => { if (!IsReadTab && double.TryParse(x, out double v)) FnFullBrightVoltageChanged(v); });
            MinDimControlVoltageDropdownSelectionChangeCommand = new Command<string>((x) => { if (!IsReadTab && double.TryParse(x, out double v)) FnMinDimControlVoltageChanged(v); });
            DimToOffControlVoltageDropdownSelectionChangeCommand = new Command<string>((x) => { if (!IsReadTab && double.TryParse(x, out double v)) FnDimToOffControlVoltageChanged(v); });
            // Sliders pass doubles that may fall between steps; the handler rounds them to 0.1 V.
            FullBrightVoltageSliderValueChangedCommand = new Command<double>((x) => { if (!IsReadTab) FnFullBrightVoltageChanged(x); });
            MinDimControlVoltageSliderValueChangedCommand = new Command<double>((x) => { if (!IsReadTab) FnMinDimControlVoltageChanged(x); });
            DimToOffControlVoltageSliderValueChangedCommand = new Command<double>((x) => { if (!IsReadTab) FnDimToOffControlVoltageChanged(x); });
        }

        #region Tabs

        private void FnReadSelected()
        {
            // The flag is set before FnShowTab, which uses it to choose colors, enabling and the
            // status handed to App.
            IsReadTab = true;
            FnShowTab();
            ReadSelectEvent?.Invoke(this, true);
        }

        /// <summary>
        /// A driver comes with the tab when Select is pressed on a Quick Cross result; it is chosen
        /// with the output current that was searched.
        /// </summary>
        private void FnWriteSelected(bllst_catalog_list driver)
        {
            // FnShowTab runs before the driver is loaded, because it clears WriteData and every
            // field.
            IsReadTab = false;
            FnShowTab();
            if (driver != null)
            {
                FnLoadDriver(driver);
                // A Quick Cross result carries the searched current. It replaces the trim default
                // that FnLoadDriver has just set, and the dimming percentages are rebuilt for it.
                if (driver.IsFromQuickcross)
                    FnOutputCurrentChanged(driver.OutPutCurrent);
            }
            WriteSelectEvent?.Invoke(this, true);
        }

        private void FnShowTab()
        {
            // The selected tab is DarkBlue with its blue icon; the other tab is gray.
            ReadTabCurrentColor = IsReadTab ? (Color)Application.Current.Resources["DarkBlue"] : Color.Gray;
            WriteTabCurrentColor = IsReadTab ? Color.Gray : (Color)Application.Current.Resources["DarkBlue"];
            ReadTabImageSource = (string)Application.Current.Resources[IsReadTab ? "ReadBlueIcon" : "ReadGrayIcon"];
            WriteTabImageSource = (string)Application.Current.Resources[IsReadTab ? "WriteGrayIcon" : "WriteBlueIcon"];
            // The pickers, sliders and output current entry take input only on the Write tab. On
            // the Read tab they show gray text.
            IsDropdownEnable = IsEnable = !IsReadTab;
            IsOutputCurrentReadOnly = IsReadTab;
            TextColor = IsReadTab ? Color.Gray : Color.Black;

            // A new model on every tab change drops the previous Write settings. FnHomeSelected
            // below passes this new model to App, so App never keeps the old one.
            WriteData = new WriteNFCModel();
            CurrentDriver = null;
            // The Read tab starts blank until a tag is read, and the Write tab starts blank until
            // a driver is chosen.
            DriverName = OutputCurrentListSelectedItem = DimmingPercentage = DimmingLevelValue = DimmingCurveSelectedItem = null;
            SelectedFullBrightVoltage = SelectedMinDimVoltage = SelectedDimToOffControlVoltage = null;
            OutputCurrentErrorVisibility = false;
            FnHomeSelected();
        }

        /// <summary>
        /// Selects Home on the bottom bar and puts the selected tab's status back in force, with
        /// the stored programming option and driver list.
        /// </summary>
        private void FnHomeSelected()
        {
            // DriverListViewModel reads this flag on Back to choose its message; "Home" makes this
            // view model run FnHomeSelected again.
            StaticClass.strSettingFlag = "Home";
            HometxtColor = Color.White;
            QuickCrosstxtColor = Color.LightGray;
            SettingstxtColor = Color.LightGray;
            imgHome = (string)Application.Current.Resources["HomeWhiteIcon"];
            imgQuickCross = (string)Application.Current.Resources["QuickCrossGrayIcon"];
            imgSettings = (string)Application.Current.Resources["SettingsGrayIcon"];

            (Application.Current as App).CurrentStatus = IsReadTab ? StaticClass.ReadWriteStatus.READ : StaticClass.ReadWriteStatus.WRITE;
            (Application.Current as App).WriteData = WriteData;
            // Row 2 holds the programming option. Basic dimming hides the curve picker; with no
            // row the comparison of null is true, so the curve stays visible.
            var programmingOption = DbHelper.GetSettingsClasses(2)?.FirstOrDefault();
            IsDimmingCurveVisible = programmingOption?.Driver_Options != ProgrammingOptionsViewModel.BasicDimming;
            // The Read tab gets an empty list because its driver comes only from a tag. The Write
            // tab gets the catalog numbers of the stored driver list mode, rebuilt each time Home
            // is selected.
            DriverList = new ObservableCollection<string>(IsReadTab ? new List<string>() : FnGetDriverOptionAccordingToSetting().Select(x => x.CatalogNum));
        }

        private async void FnQuickCrossClicked()
        {
            // With this flag, Back on the driver list page sends "Quick Cross" rather than "Home".
            StaticClass.strSettingFlag = "Quick Cross";
            HometxtColor = Color.LightGray;
            QuickCrosstxtColor = Color.White;
            imgHome = (string)Application.Current.Resources["HomeGrayIcon"];
            imgQuickCross = (string)Application.Current.Resources["QuickCrossWhiteIcon"];
            (Application.Current as App).CurrentStatus = StaticClass.ReadWriteStatus.QUICK_CROSS;
            await PageService.PushAsync(new QuickCrossPage());
        }

        private async void FnSettingsClicked()
        {
            // Settings keeps the "Home" flag, so Back from the driver list page opened from the
            // settings sends "Home" and this page takes its status back.
            StaticClass.strSettingFlag = "Home";
            HometxtColor = Color.LightGray;
            SettingstxtColor = Color.White;
            imgHome = (string)Application.Current.Resources["HomeGrayIcon"];
            imgSettings = (string)Application.Current.Resources["SettingsWhiteIcon"];
            // While the status is SETTING, a second tap does not stack another settings popup.
            if ((Application.Current as App).CurrentStatus != StaticClass.ReadWriteStatus.SETTING)
            {
                (Application.Current as App).CurrentStatus = StaticClass.ReadWriteStatus.SETTING;
                // The SETTING status stays set until a settings page sends "Home", which runs
                // FnHomeSelected and puts READ or WRITE back.
                await PageService.RgPopUpPushAsync(new SettingPopUpPage());
            }
        }

        /// <summary>
        /// Only the Home page on screen listens for the settings pages' "Home" message, so an
        /// older Home page further down the stack does not take the status over.
        /// </summary>
        private void FnPageAppearing()
        {
            // Unsubscribing first means a page that appears again holds one subscription per
            // sender, not two, so one message runs FnHomeSelected once.
            FnPageDisappearing();
            MessagingCenter.Subscribe<SettingPopUpPage>(this, "Home", (args) => FnHomeSelected());
            MessagingCenter.Subscribe<DriverListViewModel>(this, "Home", (args) => FnHomeSelected());
            MessagingCenter.Subscribe<ProgrammingOptionsViewModel>(this, "Home", (args) => FnHomeSelected());
            MessagingCenter.Subscribe<FieldAdjustableLuminairesViewModel>(this, "Home", (args) => FnHomeSelected());
            MessagingCenter.Subscribe<HelpViewModel>(this, "Home", (args) => FnHomeSelected());
            // Running on every appearing picks up a driver list mode or programming option changed
            // on another page.
            FnHomeSelected();
        }

        private void FnPageDisappearing()
        {
            MessagingCenter.Unsubscribe<SettingPopUpPage>(this, "Home");
            MessagingCenter.Unsubscribe<DriverListViewModel>(this, "Home");
            MessagingCenter.Unsubscribe<ProgrammingOptionsViewModel>(this, "Home");
            MessagingCenter.Unsubscribe<FieldAdjustableLuminairesViewModel>(this, "Home");
            MessagingCenter.Unsubscribe<HelpViewModel>(this, "Home");
        }

        /// <summary>
        /// The drivers of the stored driver list mode: Default (normal display status), All
        /// (preferred dimmer) or the chosen custom drivers.
        /// </summary>
        private List<bllst_catalog_list> FnGetDriverOptionAccordingToSetting()
        {
            // A missing row makes the switch value null, which falls to the default branch.
            var settings = DbHelper.GetSettingsClasses(1)?.FirstOrDefault();
            var driverList = DbHelper.GetDriverList() ?? new List<bllst_catalog_list>();
            switch (settings?.Driver_Options)
            {
                case (int)StaticClass.DriverOptionsModeType.PreferedDriverMode:
                    // All mode lists only drivers with the preferred dimmer.
                    return driverList.Where(x => x.DimmerID == (int)StaticClass.DimmerIdEnum.Preffered).ToList();
                case (int)StaticClass.DriverOptionsModeType.CustomDriverMode:
                    // Custom mode maps each chosen CatalogID to its catalog driver and drops IDs
                    // the catalog does not hold. The order follows the stored list.
                    return DbHelper.GetCustomDriverList().Where(x => x.CustomDriver_selected).Select(x => DbHelper.GetDriverFromCatalogNumber(x.CatalogID)).Where(x => x != null).ToList();
                default:
                    // Default mode lists drivers with the normal display status.
                    return driverList.Where(x => x.ProductDisplayStatusID == (int)StaticClass.ProductDisplayStatusEnum.Nomal_Display).ToList();
            }
        }

        #endregion

        #region Driver settings

        internal void FnDriverSelected(string catalogNum)
        {
            var driver = DbHelper.GetDriverDetailsByDriverName(catalogNum);
            // Choosing the loaded driver again keeps the settings the user made instead of
            // resetting them to the driver's defaults.
            if (driver != null && driver.CatalogID != CurrentDriver?.CatalogID)
                FnLoadDriver(driver);
        }

        /// <summary>
        /// Sets what the driver allows from its configurable items: the output current range of
        /// the trim item, the dimming levels up to the trim floor item's top, the curves when it
        /// has the curve item, and the three control voltages, each at its default.
        /// </summary>
        private void FnLoadDriver(bllst_catalog_list driver)
        {
            // Set first, because ToCurrent reads it in every line below.
            CurrentDriver = driver;
            // A null list becomes empty, so each item lookup below falls back to its default.
            var items = DbHelper.GetItemsConfigurableForDriver(driver.CatalogID) ?? new List<configurable_item_per_driver>();
            // WriteData keeps the driver and its item list together with the values chosen below.
            WriteData.CurrentDriverData = driver;
            WriteData.ConfigList = items;
            WriteData.DriverCatId = driver.CatalogID;
            WriteData.Imax = driver.MaxI_Out_mA;
            WriteData.MDCProtocol = driver.MDC_Revision;
            DriverName = driver.CatalogNum;

            var trim = items.FirstOrDefault(x => x.ConfigurableItemID == ProjectConstants.DRIVER_TRIM_CONFIGURABLE_ITEM_ID);
            // Without the trim item the range is 0 to the full current. For a 700 mA driver with a
            // trim minimum of 6554, the minimum is round(700 × 6554 / 65535) = 70 mA.
            MinOutputCurrent = WriteData.MinOutputCurrent = ToCurrent(trim?.MinBinaryValue ?? 0);
            MaxOutputCurrent = WriteData.MaxOutputCurrent = ToCurrent(trim?.MaxBinaryValue ?? 65535);
            DimmingMaxBinaryValue = items.FirstOrDefault(x => x.ConfigurableItemID == ProjectConstants.DRIVER_TRIM_FLOOR_CONFIGURABLE_ITEM_ID)?.MaxBinaryValue ?? 65535;
            // The floor and top become a list of whole mA values. For a 700 mA driver with floor
            // 6554 and top 65535, Range(70, 700 − 70 + 1) gives "70" to "700".
            int minDimLevel = (int)ToCurrent(driver.DriverFloor);
            DimLevelItemSource = new ObservableCollection<string>(Enumerable.Range(minDimLevel, (int)ToCurrent(DimmingMaxBinaryValue) - minDimLevel + 1).Select(x => x.ToString()));
            // Cleared so that FnOutputCurrentChanged at the end picks the lowest level.
            DimmingLevelValue = null;

            var curve = items.FirstOrDefault(x => x.ConfigurableItemID == ProjectConstants.DIMMING_CURVE_CONFIGURABLE_ITEM_ID);
            // The curve list appears only when the driver has the curve item, and its default code
            // is shown as the matching name. With no item, both the selection and WriteData stay
            // null.
            DimmingCurveList = curve != null ? StaticClass.GetDimmingCurveList() : new ObservableCollection<string>();
            DimmingCurveSelectedItem = WriteData.DimmingCurveSelection = curve != null ? GetDimmingCurveName(curve.DefaultValue) : null;

            var fullBright = items.FirstOrDefault(x => x.ConfigurableItemID == ProjectConstants.FULL_BRIGHT_CONTROL_VOLTAGE_CONFIGURABLE_ITEM_ID);
            // The slider's current maximum is passed in, so SetSliderRange can change the bounds
            // in an order that keeps the minimum below the maximum.
            SetSliderRange(fullBright, MaxFullBrightVoltage, (x) => MinFullBrightVoltage = x, (x) => MaxFullBrightVoltage = x);
            FullBrightVoltageItemSource = GetVoltageList(fullBright);
            // The item's default is in millivolts. A missing item gives 0 V.
            FnFullBrightVoltageChanged((fullBright?.DefaultValue ?? 0) / 1000d);
            var minDim = items.FirstOrDefault(x => x.ConfigurableItemID == ProjectConstants.MIN_DIM_CONTROL_VOLTAGE_CONFIGURABLE_ITEM_ID);
            SetSliderRange(minDim, MaxValueOfMinDimControlVoltage, (x) => MinValueOfMinDimControlVoltage = x, (x) => MaxValueOfMinDimControlVoltage = x);
            MinDimControlVoltageItemSource = GetVoltageList(minDim);
            FnMinDimControlVoltageChanged((minDim?.DefaultValue ?? 0) / 1000d);
            var dimToOff = items.FirstOrDefault(x => x.ConfigurableItemID == ProjectConstants.DIM_OFF_CONTROL_VOLTAGE_CONFIGURABLE_ITEM_ID);
            SetSliderRange(dimToOff, MaxDimOffControlVoltage, (x) => MinDimOffControlVoltage = x, (x) => MaxDimOffControlVoltage = x);
            DimToOffControlVoltageItemSource = GetVoltageList(dimToOff);
            FnDimToOffControlVoltageChanged((dimToOff?.DefaultValue ?? 0) / 1000d);

            // This runs last because it needs the range, DimmingMaxBinaryValue and dim levels set
            // above. The default is the trim item's default, or the full current when the driver
            // has no trim item.
            FnOutputCurrentChanged(ToCurrent(trim?.DefaultValue ?? 65535).ToString());
        }

        /// <summary>
        /// A binary value of the driver's 0..65535 scale, in mA of its maximum output current.
        /// </summary>
        private double ToCurrent(int binaryValue)
        {
            // This reads CurrentDriver, so a driver must be loaded first. For 700 mA and 32768:
            // 700 × 32768 / 65535 ≈ 350.005, which rounds to 350 mA.
            return Math.Round(CurrentDriver.MaxI_Out_mA * binaryValue / 65535d);
        }

        private static string GetDimmingCurveName(int curveCode)
        {
            // Each name's first byte is found by building a throwaway WriteNFCModel and encoding
            // it, then compared with the code. The result is null when no name matches.
            return StaticClass.GetDimmingCurveList().FirstOrDefault(x => new WriteNFCModel { DimmingCurveSelection = x }.GetDimmingCurveInBytes()[0] == curveCode);
        }

        /// <summary>
        /// Sets a slider's range in volts from the item's millivolts, in an order that keeps the
        /// slider's minimum below its maximum.
        /// </summary>
        private static void SetSliderRange(configurable_item_per_driver item, double currentMax, Action<double> setMin, Action<double> setMax)
        {
            double min = item != null ? item.MinBinaryValue / 1000d : 0;
            double max = item != null ? item.MaxBinaryValue / 1000d : 1;
            // Example: the bounds start at 0..1 V and the item gives 2..10 V. Since 2 ≥ 1 the
            // maximum goes first (0..10), then the minimum (2..10). Setting the minimum first
            // would pass through 2..1.
            if (min >= currentMax)
            {
                setMax(max);
                setMin(min);
            }
            else
            {
                setMin(min);
                setMax(max);
            }
        }

        /// <summary>
        /// The voltages the item allows, in steps of 0.1 V.
        /// </summary>
        private static ObservableCollection<string> GetVoltageList(configurable_item_per_driver item)
        {
            var list = new ObservableCollection<string>();
            // A driver without the item gets an empty list. For 1000..10000 mV the list runs
            // "1.0", "1.1" … "10.0", 91 entries.
            for (int millivolts = item?.MinBinaryValue ?? 0; item != null && millivolts <= item.MaxBinaryValue; millivolts += 100)
            {
                list.Add((millivolts / 1000d).ToString("0.0"));
            }
            return list;
        }

        /// <summary>
        /// Shows the entered output current, flags it when it lies outside the driver's range, and
        /// rebuilds the dimming percentages the driver allows at that current.
        /// </summary>
        internal void FnOutputCurrentChanged(string value)
        {
            // Text that does not parse shows the error and keeps the previous values; WriteData is
            // not changed.
            if (!double.TryParse(value, out double outputCurrent))
            {
                OutputCurrentErrorVisibility = true;
                return;
            }
            OutputCurrentListSelectedItem = outputCurrent.ToString();
            // A value outside the driver's range is still shown and stored in WriteData; only the
            // error label shows that it is out of range.
            OutputCurrentErrorVisibility = outputCurrent < MinOutputCurrent || outputCurrent > MaxOutputCurrent;
            WriteData.OutputCurrentValue = outputCurrent;
            // The top dim level as a percentage of the output current, kept within 1..99. Top 700
            // mA at 500 mA gives 140, capped to 99. At 1000 mA it gives 70, so the list is "1" to
            // "70".
            double maxPercentage = Math.Max(1, Math.Min(99, Math.Round(ToCurrent(DimmingMaxBinaryValue) / outputCurrent * 100)));
            DimmingPercentageList = new ObservableCollection<string>(Enumerable.Range(1, (int)maxPercentage).Select(x => x.ToString()));
            // The current dim level is kept and its percentage is worked out again for the new
            // output current. With no level yet, the lowest level is used.
            FnDimmingCurrentChanged(DimmingLevelValue ?? DimLevelItemSource.FirstOrDefault());
        }

        internal void FnDimmingCurrentChanged(string value)
        {
            // Returns while the other dropdown is being synced, and on text that does not parse,
            // leaving every value as it was.
            if (IsSyncingDimmingLevel || !double.TryParse(value, out double dimmingCurrent))
                return;
            IsSyncingDimmingLevel = true;
            DimmingLevelValue = value;
            WriteData.DimmingCurrent = dimmingCurrent;
            // The percentage is taken against the output current in WriteData. For example, 70 mA
            // at 500 mA gives "14".
            DimmingPercentage = Math.Round(dimmingCurrent / WriteData.OutputCurrentValue * 100).ToString();
            IsSyncingDimmingLevel = false;
        }

        /// <summary>
        /// A percentage of the output current, kept within the driver's dimming levels.
        /// </summary>
        internal void FnDimmingPercentageChanged(string value)
        {
            if (IsSyncingDimmingLevel || !double.TryParse(value, out double percentage) || DimLevelItemSource.Count == 0)
                return;
            // For 500 mA at 10%, the current is 50 mA. It is then clamped to the first and last
            // dim levels, which are in ascending order, so with levels 70..700 it becomes 70.
            double dimmingCurrent = Math.Round(WriteData.OutputCurrentValue * percentage / 100);
            dimmingCurrent = Math.Max(double.Parse(DimLevelItemSource.First()), Math.Min(double.Parse(DimLevelItemSource.Last()), dimmingCurrent));
            IsSyncingDimmingLevel = true;
            // The chosen percentage is shown as picked, even when the current was clamped to a
            // different level.
            DimmingPercentage = value;
            DimmingLevelValue = dimmingCurrent.ToString();
            WriteData.DimmingCurrent = dimmingCurrent;
            IsSyncingDimmingLevel = false;
        }

        private void FnFullBrightVoltageChanged(double volts)
        {
            // Rounding to 0.1 V keeps the selected text in the format of GetVoltageList's entries.
            // A slider at 2.46 becomes 2.5 and "2.5".
            volts = Math.Round(volts, 1);
            FullBrightVoltageValue = WriteData.FullBrightVoltage = volts;
            SelectedFullBrightVoltage = volts.ToString("0.0");
        }

        private void FnMinDimControlVoltageChanged(double volts)
        {
            volts = Math.Round(volts, 1);
            MinDimControlVoltageValue = WriteData.MinDimControlVoltage = volts;
            SelectedMinDimVoltage = volts.ToString("0.0");
        }

        private void FnDimToOffControlVoltageChanged(double volts)
        {
            volts = Math.Round(volts, 1);
            DimToOffVoltageValue = WriteData.DimToOffControlVoltage = volts;
            SelectedDimToOffControlVoltage = volts.ToString("0.0");
        }

        #endregion

        #region Read

        /// <summary>
        /// Shows what a tag read on the Read tab holds: the driver found by the catalog id of its
        /// static config, and the values of MDC buffer 0 when the app has written it, else of its
        /// tune data. Returns false when the catalog does not hold the driver.
        /// </summary>
        public bool FnShowTagData(NFCTagBytes tagBytes)
        {
            // The catalog id is two bytes of the static config: the byte at address 1 is the low
            // byte and the byte at address 2 is the high byte. Bytes 0x34 and 0x12 give 0x1234.
            var staticConfig = tagBytes.StaticConfigData.ToArray();
            int catalogId = staticConfig[ProjectConstants.CATALOG_ID_ADDRESS_1] | staticConfig[ProjectConstants.CATALOG_ID_ADDRESS_2] << 8;
            var driver = DbHelper.GetDriverFromCatalogNumber(catalogId);
            // An unknown catalog id returns before any field changes, so the fields keep what they
            // showed.
            if (driver == null)
                return false;
            // Loading first sets the driver's ranges, level lists and defaults, which the tag's
            // values then replace.
            FnLoadDriver(driver);

            // MDC buffer 0 is used when the tag has it; otherwise the tune data is used. The two
            // areas keep each value at different addresses, so every read below gives both.
            bool isMdcBuff0 = tagBytes.MdcBuff0 != null;
            var data = (isMdcBuff0 ? tagBytes.MdcBuff0 : tagBytes.TuneData).ToArray();
            // Reads an unsigned 16-bit word with BitConverter from the address that belongs to the
            // chosen area.
            Func<int, int, int> readWord = (buffAddress, tuneAddress) => BitConverter.ToUInt16(data, isMdcBuff0 ? buffAddress : tuneAddress);
            // The output current is set before the dimming current, because the dimming percentage
            // is divided by WriteData's output current.
            FnOutputCurrentChanged(ToCurrent(readWord(ProjectConstants.MDC_BUFF_0_OUTPUT_CURRENT_ADDRESS_1, ProjectConstants.MDC_TUNE_DATA_OUTPUT_CURRENT_1)).ToString());
            FnDimmingCurrentChanged(ToCurrent(readWord(ProjectConstants.MDC_BUFF_0_DIM_CURRENT_ADDRESS_1, ProjectConstants.MDC_TUNE_DATA_DIM_CURRENT_ADDRESS_1)).ToString());
            // The curve is a single byte, shown as the name whose encoding starts with it, or null
            // when no name matches.
            DimmingCurveSelectedItem = GetDimmingCurveName(data[isMdcBuff0 ? ProjectConstants.MDC__BUFF_0_DIMMING_CURVE_ADDRESS_1 : ProjectConstants.MDC__TUNE_DATA_DIMMING_CURVE_ADDRESS_1]);
            // The tag holds the voltages in millivolts; the handlers round them to 0.1 V.
            FnFullBrightVoltageChanged(readWord(ProjectConstants.MDC_BUFF_0_FULL_BRIGHT_CONTROL_VOLTAGE_ADDRESS_1, ProjectConstants.MDC_TUNE_DATA_FULL_BRIGHT_CONTROL_VOLTAGE_ADDRESS_1) / 1000d);
            FnMinDimControlVoltageChanged(readWord(ProjectConstants.MDC_BUFF_0_MIN_DIM_CONTROL_VOLTAGE_ADDRESS_1, ProjectConstants.MDC_TUNE_DATA_MIN_DIM_CONTROL_VOLTAGE_ADDRESS_1) / 1000d);
            FnDimToOffControlVoltageChanged(readWord(ProjectConstants.MDC_BUFF_0_DIM_OFF_CONTROL_VOLTAGE_ADDRESS_1, ProjectConstants.MDC_TUNE_DATA_DIM_OFF_CONTROL_VOLTAGE_ADDRESS_1) / 1000d);
            return true;
        }

        #endregion
    }
}
