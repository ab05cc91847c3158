using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace ObriVan.View
{
    /// <summary>
    /// Popup with a running spinner, shown while a search is under way.
    /// </summary>
    public class CustomActivityIndicator : PopupPage
    {
        public CustomActivityIndicator()
        {
            CloseWhenBackgroundIsClicked = false;
            var spinner = new ActivityIndicator { IsRunning = true, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            spinner.SetDynamicResource(ActivityIndicator.ColorProperty, "DarkBlue");
            Content = spinner;
        }
    }
}
