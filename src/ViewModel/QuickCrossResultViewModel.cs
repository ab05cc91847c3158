/*
 * Builds the result list from the drivers and output current held in QuickCrossViewModel's static
 * members. Each driver's display fields are filled from DbHelper lookups before it is added.
 * FnBindResults runs once from the constructor, so the list reflects DriverList as it stands when
 * this view model is created. The two visibility flags are always opposites. Selecting a row marks
 * its driver as coming from Quick Cross and pushes a new HomePage with it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ObriVan.Interfaces;
using ObriVan.Model;
using ObriVan.Services;
using ObriVan.View;
using Xamarin.Forms;

namespace ObriVan.ViewModel
{
    /// <summary>
    /// Lists the drivers that the last Quick Cross search found, each with the searched output
    /// current, its voltage range, power, dimming control and can.
    /// </summary>
    internal class QuickCrossResultViewModel : BaseViewModel
    {
        private readonly IPageNavigationService PageService;
        private readonly IDbHelper DbHelper;
        public ICommand btnBack { get; private set; }

        public ObservableCollection<bllst_catalog_list> _QuickCrossResultList;
        public ObservableCollection<bllst_catalog_list> QuickCrossResultList
        {
            get { return _QuickCrossResultList; }
            set { _QuickCrossResultList = value; OnPropertyChanged("QuickCrossResultList"); }
        }

        public bool _isListViewVisible;
        public bool isListViewVisible
        {
            get { return _isListViewVisible; }
            set { _isListViewVisible = value; OnPropertyChanged("isListViewVisible"); }
        }

        public bool _isNoDrivers;
        public bool isNoDrivers
        {
            get { return _isNoDrivers; }
            set { _isNoDrivers = value; OnPropertyChanged("isNoDrivers"); }
        }

        public QuickCrossResultViewModel(IDbHelper dbHelper, PageService _PageService)
        {
            PageService = _PageService;
            DbHelper = dbHelper;
            btnBack = new Command(FnBackClicked);
            FnBindResults();
        }

        private void FnBindResults()
        {
            QuickCrossResultList = new ObservableCollection<bllst_catalog_list>();
            foreach (var driver in QuickCrossViewModel.DriverList)
            {
                // Every driver gets the one current the search was made for.
                driver.OutPutCurrent = QuickCrossViewModel.OutPutCurrent;
                // For example, MinV_Out 24 and MaxV_Out 42 give "24-42".
                driver.MinMaxVolatage = driver.MinV_Out + "-" + driver.MaxV_Out;
                // A null list, an empty list or a null description leaves DimmingDesc null.
                driver.DimmingDesc = DbHelper.GetDimmerValue(driver.DimmerID)?.FirstOrDefault()?.DimmerDesc;
                var can = DbHelper.Getdrivercan(driver.DriverCanID)?.FirstOrDefault();
                // Without a can row, the size and image fields keep whatever values the driver
                // already had.
                if (can != null)
                {
                    driver.DriverLength = can.DriverCanLength.ToString();
                    driver.DriverWidth = can.DriverCanWidth.ToString();
                    driver.DriverHeight = can.DriverCanHeight.ToString();
                    driver.ImgDriver = can.DriverCanImageFileName;
                }
                QuickCrossResultList.Add(driver);
            }
            // An empty DriverList gives Count 0, so the list hides and isNoDrivers becomes true.
            isListViewVisible = QuickCrossResultList.Count > 0;
            isNoDrivers = !isListViewVisible;
        }

        internal async void FnBackClicked()
        {
            await PageService.PopPageAsync();
        }

        /// <summary>
        /// Opens the Home page's Write tab with the row's driver, the BindingContext of its Select
        /// button.
        /// </summary>
        public async void FnSelectClicked(object sender)
        {
            // A sender that is not a View, or whose BindingContext is not a bllst_catalog_list,
            // does nothing.
            if ((sender as Xamarin.Forms.View)?.BindingContext is bllst_catalog_list driver)
            {
                driver.IsFromQuickcross = true;
                await PageService.PushAsync(new HomePage(driver));
            }
        }
    }
}
