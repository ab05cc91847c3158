/*
 * Page binding a ProgrammingOptionsViewModel and sending hardware back presses to its btnBack
 * command.
 */
using ObriVan.Services;
using ObriVan.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgrammingOptionsPage : ContentPage
    {
        public ProgrammingOptionsPage()
        {
            InitializeComponent ();
            BindingContext = new ProgrammingOptionsViewModel(new DBHelper(), new PageService());
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ProgrammingOptionsViewModel).btnBack.Execute(null);
            // Returning true marks the back press as handled, so Xamarin.Forms skips its default
            // back navigation.
            return true;
        }
    }
}
