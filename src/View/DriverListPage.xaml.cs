/*
 * Code-behind for a page that creates its view model with a DBHelper and PageService, then
 * forwards the hardware back button and a switch toggle to that view model's commands.
 */
using Rg.Plugins.Popup.Services;
using ObriVan.Resources;
using ObriVan.Services;
using ObriVan.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverListPage : ContentPage
    {
        public DriverListPage()
        {
            InitializeComponent();
            BindingContext = new DriverListViewModel(new DBHelper(), new PageService());
        }
        protected override bool OnBackButtonPressed()
        {

            (BindingContext as DriverListViewModel).btnBack.Execute(null);
            // Returning true marks the back press as handled, so the platform does not pop the
            // page itself.
            return true;
        }

        /// <summary>
        /// The toggled Switch itself is the command parameter.
        /// </summary>
        private void btnswitch_Toggled(object sender, ToggledEventArgs e)
        {
            (BindingContext as DriverListViewModel).CustomDriverToggelSwitchCommand.Execute(sender as Switch);
        }
    }
}
