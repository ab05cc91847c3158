/*
 * Code-behind that builds a QuickCrossViewModel, binds the page to it, forwards list selections to
 * it as plain indexes, and keeps the hardware back button from leaving the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ObriVan.Services;
using ObriVan.ViewModel;

using ObriVan.Resources;
using ObriVan.Custom_Controls;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickCrossPage : ContentPage
    {
        PageService pageService;
        QuickCrossViewModel objQuickCrossViewModel;

        public QuickCrossPage()
        {
            InitializeComponent();
            pageService = new PageService();
            objQuickCrossViewModel = new QuickCrossViewModel(new DBHelper(), new PageService());
            // Bindings declared in the page's XAML resolve against this view model instance.
            this.BindingContext = objQuickCrossViewModel;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return true;
        }

        private void DimmingSelectedItem(object sender, ItemSelectedEventArgs e)
        {
            // Only the index is forwarded, so the view model must map it to its own dimming list.
            objQuickCrossViewModel.FnDimmingSelectedItem(e.SelectedIndex);
        }

        private void InputVoltageSelectedItem(object sender, ItemSelectedEventArgs e)
        {
            objQuickCrossViewModel.FnInputVoltageSelectedItem(e.SelectedIndex);
        }
    }
}
