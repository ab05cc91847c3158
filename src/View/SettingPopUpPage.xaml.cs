/*
 * Shows a settings popup bound to a SettingsViewModel. When the user taps the background or
 * presses back, it closes every open popup and then broadcasts a MessagingCenter message, "Home"
 * or "Quick Cross", chosen by a static flag, so listening pages can react.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using ObriVan.Constants;
using ObriVan.Services;
using ObriVan.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPopUpPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Constructor
        /// <summary>
        /// constructor
        /// </summary>
        public SettingPopUpPage()
        {
            InitializeComponent();

            // Each page instance gets its own new view model and PageService.
            BindingContext = new SettingsViewModel(new PageService());


        }
        #endregion

        #region Methods

        #region Method to close current popup page
        /// <summary>
        /// this event is use to close popup page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void PopupPage_BackgroundClicked(object sender, EventArgs e)
        {
            await ClosePopup();
        }


        /// <summary>
        /// Override to handle back button
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            Task.Run(async () =>
            {
                await ClosePopup();
            });
            // Returning true marks the back press as handled, so Xamarin does not run its default
            // back navigation.
            return true;
        }


        /// <summary>
        /// Close Popup
        /// </summary>
        /// <returns></returns>
        private async Task ClosePopup()
        {
            // PopAllAsync closes every popup on the stack, not only this one, and the message is
            // sent only after it finishes.
            await PopupNavigation.Instance.PopAllAsync(true);

            // Any other flag value, including null, sends "Quick Cross".
            if (StaticClass.strSettingFlag == "Home")
            {
                // Subscribers must register for sender type SettingPopUpPage with the exact
                // message string to receive this.
                MessagingCenter.Send<SettingPopUpPage>(this, "Home");
            }
            else
            {
                MessagingCenter.Send<SettingPopUpPage>(this, "Quick Cross");
            }
        }


        #endregion

        #endregion

    }
}
