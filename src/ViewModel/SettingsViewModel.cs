/*
 * Handles the four entries of the settings popup. Each command first closes the top popup with
 * RgPopAsync and then pushes its page, so the popup is gone before the driver list, programming
 * options, field-adjustable luminaires or help page opens.
 */
using System.Windows.Input;
using ObriVan.Interfaces;
using ObriVan.Services;
using ObriVan.View;
using Xamarin.Forms;

namespace ObriVan.ViewModel
{
    internal class SettingsViewModel : BaseViewModel
    {
        private IPageNavigationService PageService;
        public ICommand ClickDriverList { get; private set; }
        public ICommand ClickProgrammingOption { get; private set; }
        public ICommand ClickULTField { get; private set; }
        public ICommand ClickHelp { get; private set; }

        public SettingsViewModel(PageService _PageService)
        {
            this.PageService = _PageService;
            this.ClickDriverList = new Command(FnDriverList);
            this.ClickProgrammingOption = new Command(FnProgrammingOptions);
            // ClickULTField is wired to the field-adjustable luminaires handler.
            this.ClickULTField = new Command(FnFieldAdjustableLuminaires);
            this.ClickHelp = new Command(FnHelpOptions);
        }

        internal async void FnDriverList()
        {
            await PageService.RgPopAsync();
            await PageService.PushAsync(new DriverListPage());
        }

        internal async void FnFieldAdjustableLuminaires()
        {
            await PageService.RgPopAsync();
            await PageService.PushAsync(new FieldAdjustableLuminairesPage());
        }

        internal async void FnProgrammingOptions()
        {
            await PageService.RgPopAsync();
            await PageService.PushAsync(new ProgrammingOptionsPage());

        }

        internal async void FnHelpOptions()
        {
            await PageService.RgPopAsync();
            await PageService.PushAsync(new HelpPage());
        }


    }
}
