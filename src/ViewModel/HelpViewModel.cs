/*
 * Backs a help screen: the constructor fills HelpList with three localized entries and sets
 * AppVersion from Xamarin.Essentials VersionTracking. The back command pops the page and then
 * tells listeners where to return.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ObriVan.Constants;
using ObriVan.Resources;
using ObriVan.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObriVan.ViewModel
{
   internal class HelpViewModel : BaseViewModel
    {
        
        public string _AppVersion;
        public string AppVersion
        {
            get
            {
                return _AppVersion;
            }
            set
            {
                _AppVersion = value;
                OnPropertyChanged("AppVersion");
            }
        }

        public ObservableCollection<Model.Help> _HelpList;
        public ObservableCollection<Model.Help> HelpList
        {
            get
            {
                return _HelpList;
            }
            set
            {
                _HelpList = value;
                OnPropertyChanged("HelpList");
            }
        }

        private Interfaces.IPageNavigationService PageService;
        public ICommand btnBack { get; private set; }
        public HelpViewModel(PageService _PageService)
        {
            PageService = _PageService;
            HelpList = new ObservableCollection<Model.Help>();
            btnBack = new Command(FnBackClicked);
            FnBinding();
        }

        /// <summary>
        /// Pops the page before sending; any strSettingFlag other than "Home" sends "Quick Cross".
        /// </summary>
        internal async void FnBackClicked()
        {
            try
            {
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
        /// <summary>
        /// Appends to the existing HelpList, so calling it more than once would repeat the entries.
        /// </summary>
        internal void FnBinding()
        {
            var items = GetHelpList();

            foreach (var item in items)
            {
                HelpList.Add(item);
            }
            AppVersion = VersionTracking.CurrentVersion;
        }
               
        /// <summary>
        /// Each entry pairs a localized title and description with an image taken from application
        /// resources by key and cast to string.
        /// </summary>
        public List<Model.Help> GetHelpList()
        {
            var data = new List<Model.Help>();
            data.AddRange(new List<Model.Help>
            {
                new Model.Help(AppResources.Linear_Drivers, (string)Application.Current.Resources["LinearDriver"],AppResources.Linear_Drivers_Description),
                new Model.Help(AppResources.Square_Can_Drivers,(string)Application.Current.Resources["SquareCanDriver"],AppResources.Square_Can_Drivers_Description),
                new Model.Help(AppResources.Outdoor_Drivers,(string)Application.Current.Resources["OutdoorDriver"],AppResources.Outdoor_Drivers_Description)
            });
            return data;
        }
    }
}
