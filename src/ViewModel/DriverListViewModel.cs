/*
 * Keeps the driver list mode that other pages search in, read from settings row 1 when the view
 * model is built and stored again on every mode tap, not on Back. FnShowMode repaints the three
 * choices and, in Custom mode, loads the driver rows once. Each switch saves its driver's choice
 * as soon as it is toggled. Back refuses to leave Custom mode while the stored list has no chosen
 * driver. Otherwise it pops the page and sends "Home" or "Quick Cross" by
 * StaticClass.strSettingFlag; HomePageViewModel answers "Home" by rebuilding its driver dropdown.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObriVan.Constants;
using ObriVan.Interfaces;
using ObriVan.Model;
using ObriVan.Resources;
using ObriVan.Services;
using Xamarin.Forms;

namespace ObriVan.ViewModel
{
    /// <summary>
    /// The driver list mode that Quick Cross and the Write tab search in, stored in SettingsClass
    /// row 1: Default, All or Custom drivers. Custom mode lists the drivers, grouped by maximum
    /// output current, each with a switch that stores whether it is chosen.
    /// </summary>
    internal class DriverListViewModel : BaseViewModel
    {
        private readonly IPageNavigationService PageService;
        private readonly IDbHelper DbHelper;
        /// <summary>
        /// The mode shown last. FnBackClicked checks it to decide whether a chosen custom driver is
        /// needed before leaving.
        /// </summary>
        private StaticClass.DriverOptionsModeType Mode;

        public ICommand btnBack { get; private set; }
        public ICommand DefaultDriverClick { get; private set; }
        public ICommand AllDriverClick { get; private set; }
        public ICommand CustomDriverClick { get; private set; }
        public ICommand CustomDriverToggelSwitchCommand { get; private set; }

        /// <summary>
        /// Fields behind the bound color properties. Each choice's circle and text always share one
        /// color: DarkBlue when the choice is selected, gray otherwise.
        /// </summary>
        public Color _DefaultDriverCircleColor, _DefaultDrivertxtColor, _AllDriverCircleColor, _AllDrivertxtColor, _CustomDriverCircleColor, _CustomDrivertxtColor;
        public bool _isDefaultTrue, _isAllTrue, _isCustomTrue, _CustomListVisible, _ISActivityIndicator;
        public ObservableCollection<bllst_catalog_list> _CustomDriverList = new ObservableCollection<bllst_catalog_list>();

        public Color DefaultDriverCircleColor
        {
            get { return _DefaultDriverCircleColor; }
            set { _DefaultDriverCircleColor = value; OnPropertyChanged("DefaultDriverCircleColor"); }
        }
        public Color DefaultDrivertxtColor
        {
            get { return _DefaultDrivertxtColor; }
            set { _DefaultDrivertxtColor = value; OnPropertyChanged("DefaultDrivertxtColor"); }
        }
        public Color AllDriverCircleColor
        {
            get { return _AllDriverCircleColor; }
            set { _AllDriverCircleColor = value; OnPropertyChanged("AllDriverCircleColor"); }
        }
        public Color AllDrivertxtColor
        {
            get { return _AllDrivertxtColor; }
            set { _AllDrivertxtColor = value; OnPropertyChanged("AllDrivertxtColor"); }
        }
        public Color CustomDriverCircleColor
        {
            get { return _CustomDriverCircleColor; }
            set { _CustomDriverCircleColor = value; OnPropertyChanged("CustomDriverCircleColor"); }
        }
        public Color CustomDrivertxtColor
        {
            get { return _CustomDrivertxtColor; }
            set { _CustomDrivertxtColor = value; OnPropertyChanged("CustomDrivertxtColor"); }
        }
        public bool isDefaultTrue
        {
            get { return _isDefaultTrue; }
            set { _isDefaultTrue = value; OnPropertyChanged("isDefaultTrue"); }
        }
        public bool isAllTrue
        {
            get { return _isAllTrue; }
            set { _isAllTrue = value; OnPropertyChanged("isAllTrue"); }
        }
        public bool isCustomTrue
        {
            get { return _isCustomTrue; }
            set { _isCustomTrue = value; OnPropertyChanged("isCustomTrue"); }
        }
        public bool CustomListVisible
        {
            get { return _CustomListVisible; }
            set { _CustomListVisible = value; OnPropertyChanged("CustomListVisible"); }
        }
        public bool ISActivityIndicator
        {
            get { return _ISActivityIndicator; }
            set { _ISActivityIndicator = value; OnPropertyChanged("ISActivityIndicator"); }
        }
        public ObservableCollection<bllst_catalog_list> CustomDriverList
        {
            get { return _CustomDriverList; }
            set { _CustomDriverList = value; OnPropertyChanged("CustomDriverList"); }
        }

        /// <summary>
        /// Shows the stored mode without saving it again; nothing is written until a mode button is
        /// tapped.
        /// </summary>
        public DriverListViewModel(IDbHelper dbHelper, PageService _PageService)
        {
            PageService = _PageService;
            DbHelper = dbHelper;
            btnBack = new Command(FnBackClicked);
            DefaultDriverClick = new Command(() => FnSaveMode(StaticClass.DriverOptionsModeType.NormalDriverMode));
            AllDriverClick = new Command(() => FnSaveMode(StaticClass.DriverOptionsModeType.PreferedDriverMode));
            CustomDriverClick = new Command(() => FnSaveMode(StaticClass.DriverOptionsModeType.CustomDriverMode));
            CustomDriverToggelSwitchCommand = new Command<Switch>(FnCustomDriverToggled);
            // When row 1 or its option is missing, the value 0 is cast to the mode enum and shown.
            var settings = DbHelper.GetSettingsClasses(1)?.FirstOrDefault();
            FnShowMode((StaticClass.DriverOptionsModeType)(settings?.Driver_Options ?? 0));
        }

        internal void FnSaveMode(StaticClass.DriverOptionsModeType mode)
        {
            // The mode is stored before it is shown, so any page that reads the settings later
            // sees the new mode even if this page is left by the system back key.
            DbHelper.FnSaveSettingOptions((int)mode, ProjectConstants.strDriverList);
            FnShowMode(mode);
        }

        private void FnShowMode(StaticClass.DriverOptionsModeType mode)
        {
            Mode = mode;
            // Exactly one of the three flags is true for any of the three modes; a value outside
            // them leaves all three false and hides the custom list.
            isDefaultTrue = mode == StaticClass.DriverOptionsModeType.NormalDriverMode;
            isAllTrue = mode == StaticClass.DriverOptionsModeType.PreferedDriverMode;
            isCustomTrue = mode == StaticClass.DriverOptionsModeType.CustomDriverMode;
            Color selected = (Color)Application.Current.Resources["DarkBlue"];
            DefaultDriverCircleColor = DefaultDrivertxtColor = isDefaultTrue ? selected : Color.Gray;
            AllDriverCircleColor = AllDrivertxtColor = isAllTrue ? selected : Color.Gray;
            CustomDriverCircleColor = CustomDrivertxtColor = isCustomTrue ? selected : Color.Gray;
            CustomListVisible = isCustomTrue;
            // The rows are loaded only while the collection is empty. Leaving Custom and coming
            // back on the same page keeps the rows already built, with their switch states.
            if (isCustomTrue && CustomDriverList.Count == 0)
                FnLoadCustomDriverList();
        }

        /// <summary>
        /// Lists the drivers by maximum output current; the first row of each current shows the
        /// group's header.
        /// </summary>
        private void FnLoadCustomDriverList()
        {
            ISActivityIndicator = true;
            // Stored choices, one per CatalogID. A null result becomes an empty list, so every
            // switch starts off.
            var chosen = DbHelper.GetCustomDriverList() ?? new System.Collections.Generic.List<CustomDriverListTable>();
            // Sorting by current first puts equal currents next to each other, which the header
            // test below relies on; catalog number orders rows inside a group.
            var drivers = (DbHelper.GetDriverList() ?? new System.Collections.Generic.List<bllst_catalog_list>()).OrderBy(x => x.MaxI_Out_mA).ThenBy(x => x.CatalogNum).ToList();
            for (int i = 0; i < drivers.Count; i++)
            {
                drivers[i].GroupMaxI_Out = drivers[i].MaxI_Out_mA + " mA";
                // A row shows its header when it is first or its current differs from the row
                // above. For currents 350, 350 and 700 the headers come out true, false, true.
                drivers[i].isVisibleHeader = i == 0 || drivers[i].MaxI_Out_mA != drivers[i - 1].MaxI_Out_mA;
                // A switch starts on only when a stored row with the same CatalogID is marked
                // selected.
                drivers[i].isToggledOn = chosen.Any(x => x.CatalogID == drivers[i].CatalogID && x.CustomDriver_selected);
            }
            // The finished list is assigned once, so the view gets a single change for the whole
            // list.
            CustomDriverList = new ObservableCollection<bllst_catalog_list>(drivers);
            ISActivityIndicator = false;
        }

        private void FnCustomDriverToggled(Switch toggle)
        {
            // The switch's binding context is its driver row. Any other context is ignored, and
            // the new state is saved right away.
            if (toggle?.BindingContext is bllst_catalog_list driver)
                DbHelper.FnSaveCustomDriverList(driver, toggle.IsToggled);
        }

        /// <summary>
        /// Custom mode needs at least one chosen driver: without one, the page warns and stays.
        /// </summary>
        internal async void FnBackClicked()
        {
            try
            {
                // The stored choices are checked, not the rows on screen, so every saved toggle
                // counts.
                if (Mode == StaticClass.DriverOptionsModeType.CustomDriverMode && !DbHelper.GetCustomDriverList().Any(x => x.CustomDriver_selected))
                {
                    PageService.DisplayAlert(AppResources.ALERT, AppResources.ALL_DRIVER_UNSELECTED_WARNING, AppResources.OK);
                    return;
                }
                // The page is popped before the message is sent, so the page that receives it is
                // the one on top again.
                await PageService.PopPageAsync();
                // HomePageViewModel sets this flag: "Quick Cross" when Quick Cross is opened,
                // "Home" when Home or Settings is selected.
                if (StaticClass.strSettingFlag == "Home")
                {
                    MessagingCenter.Send(this, "Home");
                }
                else
                {
                    MessagingCenter.Send(this, "Quick Cross");
                }
            }
            catch
            { }
        }
    }
}
