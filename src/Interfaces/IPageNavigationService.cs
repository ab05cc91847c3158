/*
 * Puts page navigation, alerts, playing a sound by name and Rg.Plugins.Popup popup pages behind
 * one interface, so callers avoid direct Xamarin.Forms calls.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace ObriVan.Interfaces {
    public interface IPageNavigationService {
        Task PushAsync(Page page); 
        Task PopPageAsync();

        Task<bool> DisplayAlert(string title, string message, string ok, string cancel);

        void DisplayAlert(string title, string message, string ok);

        void PlaySoundByName(string name);

        Task RgPopUpPushAsync(PopupPage pages);

        Task RgPopAllAsync();

        Task RgPopAsync();
    }
}
