/*
 * Carries out alerts, page navigation, popups and sound for callers that hold an
 * IPageNavigationService. Alerts and stack navigation go through Application.Current.MainPage, so
 * that page must be set first. Popups go through the Rg.Plugins.Popup stack, which is separate
 * from the page stack. Sounds go through the shared SimpleAudioPlayer instance.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using ObriVan.Interfaces;
using Xamarin.Forms;

namespace ObriVan.Services
{
    public class PageService : IPageNavigationService
    {
        public async Task<bool> DisplayAlert(string title, string message, string ok, string cancel)
        {
            return await Application.Current.MainPage.DisplayAlert(title, message, ok, cancel);
        }

        /// <summary>
        /// Does not await the alert, so it returns before the user dismisses it.
        /// </summary>
        public void DisplayAlert(string title, string message, string ok)
        {
            Application.Current.MainPage.DisplayAlert(title, message, ok);
        }

        public async Task PopPageAsync()
        {            
            await Application.Current.MainPage.Navigation.PopAsync(true);
        }

        public async Task PushAsync(Page page)
        {
            await Application.Current.MainPage.Navigation.PushAsync(page);
        }

        /// <summary>
        /// A call with no argument binds to the parameterless overload below, so this one runs only
        /// when animate is passed explicitly.
        /// </summary>
        public async Task RgPopAllAsync(bool animate=true)
        {
            await PopupNavigation.Instance.PopAllAsync(animate);
        }

        public async Task RgPopAllAsync()
        {
            await PopupNavigation.Instance.PopAllAsync(true);
        }

        public async Task RgPopUpPushAsync(PopupPage pages)
        {
            await PopupNavigation.Instance.PushAsync(pages, true);
        }

        public async Task RgPopAsync()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Null, empty or whitespace names do nothing; any other name is loaded into the same
        /// shared player and played.
        /// </summary>
        public void PlaySoundByName(string name)
        {
            if (name != null && !string.IsNullOrWhiteSpace(name))
            {
                var player = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current;
                player.Load(name);
                player.Play();
            }
        }
    }
}
