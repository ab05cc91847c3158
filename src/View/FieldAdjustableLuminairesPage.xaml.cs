/*
 * Connects a Xamarin.Forms page to its view model: the constructor builds the view model with a
 * database helper and page service and makes it the binding context, and each event handler passes
 * a control's new index, item or value to a view-model method or command. Handlers reach the view
 * model either through the stored field or through the sender control's inherited BindingContext.
 * Every handler catches and ignores all exceptions.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldAdjustableLuminairesPage : ContentPage
    {
        /// <summary>
        /// Holds the same instance as BindingContext; only the catalog-number handler reads it
        /// directly.
        /// </summary>
        ObriVan.ViewModel.FieldAdjustableLuminairesViewModel objFieldAdjustableLuminairesViewModel;
      
        public FieldAdjustableLuminairesPage()
        {
            try
            {
                InitializeComponent();
                // If InitializeComponent throws, this line never runs, the field stays null and
                // BindingContext is left unset.
                objFieldAdjustableLuminairesViewModel = new ViewModel.FieldAdjustableLuminairesViewModel(new Services.DBHelper(), new Services.PageService());
                BindingContext = objFieldAdjustableLuminairesViewModel;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returning true stops the platform's own back navigation, so the view model's back
        /// command alone decides what happens.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                (BindingContext as ObriVan.ViewModel.FieldAdjustableLuminairesViewModel).btnBack.Execute(null);
            }
            catch (Exception)
            {
            }
            return true;
        }

        private void LuminairesCatalogNo_ItemSelected(object sender, Custom_Controls.ItemSelectedEventArgs e)
        {
            try
            {
                // Only the selected index is passed, not the selected item.
                objFieldAdjustableLuminairesViewModel.FnLuminairesCatalogNoSelected(e.SelectedIndex);
            }
            catch (Exception)
            {
            }
        }

        private void LumenOutputDropdown_SelectedItemChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {
            try
            {
                // The dropdown inherits the page's BindingContext unless one is set on it, so this
                // cast normally yields the same view model; any other context gives null and the
                // call throws into the empty catch.
                if (sender is Custom_Controls.InputKitDropDown)
                    (((Custom_Controls.InputKitDropDown)sender).BindingContext as ViewModel.FieldAdjustableLuminairesViewModel).LumenOutputDropDownSelectionChangeCommand.Execute(e.NewItem);
            }
            catch (Exception)
            {
            }
            
        }

        private void LumenOutPutSlider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                // NewValue is the slider's double value after the change.
                if (sender is Slider)
                    (((Slider)sender).BindingContext as ViewModel.FieldAdjustableLuminairesViewModel).LumenOutPutSliderValueChangedCommand.Execute(e.NewValue);
            }
            catch (Exception)
            {
            }
        }

        private void DimmingPercentageDropdown_SelectedItemChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {
            try
            {
                // Same forwarding pattern as the lumen output dropdown, with the dimming
                // percentage command.
                if (sender is Custom_Controls.InputKitDropDown)
                    (((Custom_Controls.InputKitDropDown)sender).BindingContext as ViewModel.FieldAdjustableLuminairesViewModel).DimmingPercentageDropdownSelectionChangeCommand.Execute(e.NewItem);
            }
            catch (Exception)
            {
            }
            
        }

        private void DimmingCurrentDropdown_SelectedItemChanged(object sender, Plugin.InputKit.Shared.Utils.SelectedItemChangedArgs e)
        {
            try
            {
                // Same forwarding pattern, with the dimming current command.
                if (sender is Custom_Controls.InputKitDropDown)
                    (((Custom_Controls.InputKitDropDown)sender).BindingContext as ViewModel.FieldAdjustableLuminairesViewModel).DimmingCurrentDropdownSelectionChangeCommand.Execute(e.NewItem);
            }
            catch (Exception)
            {
            }
        
        }
    }
}
