/*
 * Shows the help screen, binds it to a HelpViewModel that is given a page service, and sends
 * hardware back presses to that view model's back command.
 */
using ObriVan.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : ContentPage
    {
        public HelpPage()
        {
            InitializeComponent ();

            this.BindingContext = new HelpViewModel(new Services.PageService());
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as HelpViewModel).btnBack.Execute(null);
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself and leaves navigation to btnBack.
            return true;
        }
    }
}
