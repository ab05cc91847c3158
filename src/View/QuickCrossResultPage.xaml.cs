/*
 * Code-behind for a Xamarin.Forms page that binds a view model built with a new DBHelper and
 * PageService, then sends back-button presses and select-button clicks to it.
 */
using System;
using ObriVan.Services;
using ObriVan.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickCrossResultPage : ContentPage
    {
        QuickCrossResultViewModel objQuickCrossResultViewModel;
        public QuickCrossResultPage()
        {

            InitializeComponent();
            objQuickCrossResultViewModel = new QuickCrossResultViewModel(new DBHelper(), new PageService());
            BindingContext = objQuickCrossResultViewModel;
        }
        #region
        protected override bool OnBackButtonPressed()
        {
        
            // If BindingContext is replaced with another type, the cast yields null and this line
            // throws.
            (BindingContext as QuickCrossResultViewModel).btnBack.Execute(null);
            // Returning true marks the back press as handled, so the platform does not pop the
            // page; btnBack does the navigation.
            return true;
           
        }
        #endregion
        private void SelectButton_Clicked(object sender, EventArgs e)
        {
            // The sender is passed on so the view model can tell which button was clicked.
            objQuickCrossResultViewModel.FnSelectClicked(sender);
        }
    }
}
