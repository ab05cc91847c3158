// Stand-in for the Rg.Plugins.Popup package (not served here): the members ObriVan calls, doing the
// real work of a popup stack on top of the app's pages. A phone would render the popups; here a
// pushed popup is parented to the app, platform-enabled and told that it appears.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }

    /// <summary>Describes how a popup scales in and out; there is no renderer here to play it.</summary>
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public ScaleAnimation Animation { get; set; }

        public event EventHandler BackgroundClicked;

        /// <summary>What a tap outside the popup's content does on a phone.</summary>
        public void SendBackgroundClicked()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            if (CloseWhenBackgroundIsClicked)
                Services.PopupNavigation.Instance.RemovePage(this);
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Pages;

    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        private readonly List<PopupPage> stack = new List<PopupPage>();

        /// <summary>The popups shown, the top one last.</summary>
        public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            page.IsPlatformEnabled = true;
            stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (stack.Count > 0)
                RemovePage(stack[stack.Count - 1]);
            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            while (stack.Count > 0)
                RemovePage(stack[stack.Count - 1]);
            return Task.CompletedTask;
        }

        internal void RemovePage(PopupPage page)
        {
            if (!stack.Remove(page))
                return;
            page.SendDisappearing();
            page.Parent = null;
        }
    }
}
