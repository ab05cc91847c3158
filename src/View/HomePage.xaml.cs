/*
 * Builds a view model from a DBHelper and a PageService and makes it the page's binding context.
 * It listens to the view model's read and write selection events to show the matching tab
 * underline. Page appearing, disappearing and back-button events are passed on or handled here.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ObriVan.Model;
using ObriVan.Resources;
using ObriVan.Services;
using ObriVan.ViewModel;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        #region Private Fields

        private HomePageViewModel _bindingContext;

        #endregion

        #region Constructors

        public HomePage(bllst_catalog_list selectedDriver = null)
        {
            InitializeComponent();
            _bindingContext = new HomePageViewModel(new DBHelper(), new PageService());
            BindingContext = _bindingContext;

            // Subscribing before the command below runs lets any event raised by that initial
            // selection reach the handlers.
            _bindingContext.ReadSelectEvent += _bindingContext_ReadSelectEvent;
            _bindingContext.WriteSelectEvent += _bindingContext_WriteSelectEvent;

            // With no driver the read tab is selected; otherwise the driver goes to the write
            // command.
            if (selectedDriver == null)
                _bindingContext.SelectReadCommand.Execute(null);
            else
                _bindingContext.SelectWriteCommand.Execute(selectedDriver);
        }

        private async void _bindingContext_WriteSelectEvent(object sender, bool e)
        {
            // The two 100 ms fades run one after the other, so a switch takes about 200 ms.
            await WriteTabUnderLineView.FadeTo(1, 100, Easing.SinIn);
            await ReadTabUnderLineView.FadeTo(0, 100, Easing.SinOut);
        }

        private async void _bindingContext_ReadSelectEvent(object sender, bool e)
        {

            await WriteTabUnderLineView.FadeTo(0, 100, Easing.SinOut);

            await ReadTabUnderLineView.FadeTo(1, 100, Easing.SinIn);

        }

        #endregion

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return true;
        }
        protected override void OnDisappearing()
        {
            // The cast depends on BindingContext still being the view model set in the
            // constructor.
            base.OnDisappearing();
            (BindingContext as HomePageViewModel).PageDisappearingCommand.Execute(null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            (BindingContext as HomePageViewModel).PageAppearingCommand.Execute(null);
        }
    }
}
