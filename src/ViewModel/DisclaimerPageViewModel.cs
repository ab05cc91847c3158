using System.Windows.Input;
using ObriVan.Constants;
using ObriVan.Resources;
using ObriVan.Services;
using ObriVan.View;
using Xamarin.Forms;

namespace ObriVan.ViewModel
{
    /// <summary>
    /// Backs the disclaimer shown on a fresh install. With six-digit validation off, Finish accepts
    /// the disclaimer; with it on, the access code is asked for.
    /// </summary>
    internal class DisclaimerPageViewModel : BaseViewModel
    {
        private readonly PageService PageService;
        public ICommand PinSubmittedCommand { get; private set; }
        public ICommand FinishButtonCommand { get; private set; }

        public string _TitleTextProperty = AppResources.DISCLAIMER;
        public string TitleTextProperty
        {
            get { return _TitleTextProperty; }
            set { _TitleTextProperty = value; OnPropertyChanged("TitleTextProperty"); }
        }

        public bool _DisclaimerLabelIsVisible = true;
        public bool DisclaimerLabelIsVisible
        {
            get { return _DisclaimerLabelIsVisible; }
            set { _DisclaimerLabelIsVisible = value; OnPropertyChanged("DisclaimerLabelIsVisible"); }
        }

        public bool _PinViewIsVisible;
        public bool PinViewIsVisible
        {
            get { return _PinViewIsVisible; }
            set { _PinViewIsVisible = value; OnPropertyChanged("PinViewIsVisible"); }
        }

        public bool _IsNextButtonVisible;
        public bool IsNextButtonVisible
        {
            get { return _IsNextButtonVisible; }
            set { _IsNextButtonVisible = value; OnPropertyChanged("IsNextButtonVisible"); }
        }

        public bool _IsFinishButtonVisible;
        public bool IsFinishButtonVisible
        {
            get { return _IsFinishButtonVisible; }
            set { _IsFinishButtonVisible = value; OnPropertyChanged("IsFinishButtonVisible"); }
        }

        public DisclaimerPageViewModel(PageService _PageService)
        {
            PageService = _PageService;
            bool isSixDigitValidationOn = (bool)Application.Current.Resources[ProjectConstants.IS_SIX_DIGIT_VALIDATION_ON];
            IsNextButtonVisible = isSixDigitValidationOn;
            IsFinishButtonVisible = !isSixDigitValidationOn;
            // The project holds no access code, so no code entered opens the app.
            PinSubmittedCommand = new Command<string>((code) => { });
            FinishButtonCommand = new Command(FnFinishClicked);
        }

        /// <summary>
        /// Records the acceptance, so later starts open on Home, and opens Home.
        /// </summary>
        internal async void FnFinishClicked()
        {
            Application.Current.Properties[ProjectConstants.IS_FRESH_START] = false;
            await Application.Current.SavePropertiesAsync();
            Application.Current.MainPage = new NavigationPage(new HomePage());
        }
    }
}
