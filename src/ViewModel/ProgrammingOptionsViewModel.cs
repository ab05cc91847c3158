/*
 * Lets the user choose Advanced or Basic dimming and highlights the chosen option. The constructor
 * reads the stored option and shows it. Each click command saves its option through DbHelper and
 * then redraws, so the display follows what was written. Back pops the page, then sends a
 * MessagingCenter message named after StaticClass.strSettingFlag.
 */
using System.Linq;
using System.Windows.Input;
using ObriVan.Constants;
using ObriVan.Interfaces;
using ObriVan.Services;
using Xamarin.Forms;

namespace ObriVan.ViewModel
{
    /// <summary>
    /// Advanced or Basic dimming, stored in SettingsClass row 2. Basic hides the Home page's
    /// dimming section.
    /// </summary>
    internal class ProgrammingOptionsViewModel : BaseViewModel
    {
        /// <summary>
        /// These are the values stored as Driver_Options. Any other stored value, such as 5, leaves
        /// both flags false and both options gray.
        /// </summary>
        public const int AdvancedDimming = 0;
        public const int BasicDimming = 1;

        private readonly IPageNavigationService PageService;
        private readonly IDbHelper DbHelper;
        public ICommand btnBack { get; private set; }
        public ICommand AdvancedDimmClick { get; private set; }
        public ICommand BasicDimmClick { get; private set; }

        /// <summary>
        /// These are the backing fields of the properties below. Only the property setters raise
        /// PropertyChanged.
        /// </summary>
        public Color _AdvancedDimmCiecleColor, _AdvancedDimmtxtColor, _BasicDimmCircularColor, _BasicDimmtxtColor;
        public bool _isAdvancedDimm, _isBasicDimm;

        public Color AdvancedDimmCiecleColor
        {
            get { return _AdvancedDimmCiecleColor; }
            set { _AdvancedDimmCiecleColor = value; OnPropertyChanged("AdvancedDimmCiecleColor"); }
        }
        public Color AdvancedDimmtxtColor
        {
            get { return _AdvancedDimmtxtColor; }
            set { _AdvancedDimmtxtColor = value; OnPropertyChanged("AdvancedDimmtxtColor"); }
        }
        public Color BasicDimmCircularColor
        {
            get { return _BasicDimmCircularColor; }
            set { _BasicDimmCircularColor = value; OnPropertyChanged("BasicDimmCircularColor"); }
        }
        public Color BasicDimmtxtColor
        {
            get { return _BasicDimmtxtColor; }
            set { _BasicDimmtxtColor = value; OnPropertyChanged("BasicDimmtxtColor"); }
        }
        public bool isAdvancedDimm
        {
            get { return _isAdvancedDimm; }
            set { _isAdvancedDimm = value; OnPropertyChanged("isAdvancedDimm"); }
        }
        public bool isBasicDimm
        {
            get { return _isBasicDimm; }
            set { _isBasicDimm = value; OnPropertyChanged("isBasicDimm"); }
        }

        public ProgrammingOptionsViewModel(IDbHelper dbHelper, PageService _PageService)
        {
            PageService = _PageService;
            DbHelper = dbHelper;
            btnBack = new Command(FnBackClicked);
            AdvancedDimmClick = new Command(() => FnSaveOption(AdvancedDimming));
            BasicDimmClick = new Command(() => FnSaveOption(BasicDimming));
            // A null list or an empty one leaves settings null, so the ?? falls back to
            // AdvancedDimming.
            var settings = DbHelper.GetSettingsClasses(2)?.FirstOrDefault();
            FnShowOption(settings?.Driver_Options ?? AdvancedDimming);
        }

        internal void FnSaveOption(int option)
        {
            // The save comes first. If it throws, FnShowOption is not reached and the old choice
            // stays highlighted.
            DbHelper.FnSaveSettingOptions(option, ProjectConstants.strProgrammingOption);
            FnShowOption(option);
        }

        private void FnShowOption(int option)
        {
            isAdvancedDimm = option == AdvancedDimming;
            isBasicDimm = option == BasicDimming;
            // The chained assignment gives the circle and the text the same color: the app's
            // DarkBlue resource when chosen, gray otherwise.
            AdvancedDimmCiecleColor = AdvancedDimmtxtColor = isAdvancedDimm ? (Color)Application.Current.Resources["DarkBlue"] : Color.Gray;
            BasicDimmCircularColor = BasicDimmtxtColor = isBasicDimm ? (Color)Application.Current.Resources["DarkBlue"] : Color.Gray;
        }

        internal async void FnBackClicked()
        {
            try
            {
                // The message is sent only after the pop completes. An exception from either call
                // is swallowed by the empty catch.
                await PageService.PopPageAsync();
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
