/*
 * Shows a disclaimer with an entrance animation and, when the next button is clicked, swaps it for
 * a PIN entry view. The constructor sets a view model built with a page service as the binding
 * context. OnAppearing awaits each animation in turn, first moving controls away from their
 * resting spots and then back. The click handler animates the change and switches the title and
 * control visibility through view model properties.
 */
namespace ObriVan.View
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ObriVan.ViewModel;
    using ObriVan.Services;
    using ObriVan.Resources;
    using ObriVan.Constants;

    /// <summary>
    /// Page responsible for disclamer.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisclaimerPage : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisclaimerPage"/> class.
        /// </summary>
        public DisclaimerPage()
        {
            this.InitializeComponent();
            this.BindingContext = new DisclaimerPageViewModel(new PageService());
        }

        /// <summary>
        /// Logic after appearing.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // A 1 ms fade hides the title almost at once, so it can fade back in at the end.
            await this.TitleLabel.FadeTo(0, 1);

            // The resource must hold a boxed bool under this key. When it is true, the next-button
            // image slides left by 100 and then right to 50; otherwise the finish button slides
            // down and to the right.
            if ((bool)Application.Current.Resources[ProjectConstants.IS_SIX_DIGIT_VALIDATION_ON])
            {
                await this.NextButtonImage.TranslateTo(-100, 0, 250);
                await this.NextButtonImage.TranslateTo(50, 0, 100);
            }
            else
            {
                await this.FinishButton.TranslateTo(100, 100, 250, Easing.SinIn);
            }

            await this.DisclaimerFrame.TranslateTo(0, -200, 250);
            await this.DisclaimerLabel.FadeTo(1, 250, Easing.SpringIn);
            // Translating back to (0, 0) returns each control to its layout position, whichever
            // branch moved it.
            await this.FinishButton.TranslateTo(0, 0, 250);
            await this.DisclaimerFrame.TranslateTo(0, 0, 250);
            await this.NextButtonImage.TranslateTo(0, 0, 250);
            await this.TitleLabel.FadeTo(1, 100);
        }

        /// <summary>
        /// Actions required after clicking next button.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private async void NextButtonClicked(object sender, EventArgs e)
        {
            // hiding Disclaimer and changing title
            await this.DisclaimerLabel.FadeTo(0, 100, Easing.BounceOut);
            (this.BindingContext as DisclaimerPageViewModel).TitleTextProperty = AppResources.ACCESS_CODE;

            // showing frame
            await this.MainFrame.TranslateTo(-500, 0, 500, Easing.BounceOut);
            // A zero duration jumps the frame to the right side, so the next step slides it in
            // from the right.
            await this.MainFrame.TranslateTo(500, 0, 0);
            await this.MainFrame.TranslateTo(0, 0, 250);
            await this.NextButtonImage.FadeTo(0, 150, Easing.CubicIn);
            (this.BindingContext as DisclaimerPageViewModel).DisclaimerLabelIsVisible = false;
            (this.BindingContext as DisclaimerPageViewModel).PinViewIsVisible = true;
            (this.BindingContext as DisclaimerPageViewModel).IsNextButtonVisible = false;

            // animating pin view
            await this.PinView.ScaleTo(1.5, 500, Easing.BounceOut);
            // The pin view grows to 1.5 and returns to scale 1, so it ends at normal size.
            await this.PinView.ScaleTo(1, 500, Easing.BounceIn);
            await this.TitleLabel.FadeTo(0, 250);
            await this.TitleLabel.FadeTo(1, 250);
        }
    }
}
