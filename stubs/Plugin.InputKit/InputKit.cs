// Stand-in for the Plugin.InputKit package (not served here): the radio buttons ObriVan's pages use
// and the event arguments of its dropdowns, doing the real work of a radio group.
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Utils
{
    public class SelectedItemChangedArgs : EventArgs
    {
        public SelectedItemChangedArgs(object newItem, int newItemIndex)
        {
            NewItem = newItem;
            NewItemIndex = newItemIndex;
        }

        public object NewItem { get; }
        public int NewItemIndex { get; }
    }
}

namespace Plugin.InputKit.Shared.Controls
{
    /// <summary>Holds radio buttons and keeps one of them checked at a time.</summary>
    public class RadioButtonGroupView : StackLayout
    {
        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is RadioButton button)
                button.Checked += (s, e) =>
                {
                    foreach (var other in Children.OfType<RadioButton>().Where(x => x != button))
                        other.IsChecked = false;
                };
        }
    }

    /// <summary>A tap checks the button and runs its ClickCommand.</summary>
    public class RadioButton : StackLayout
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioButton), null);
        public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(RadioButton), null);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(RadioButton), Color.Default);
        public static readonly BindableProperty TextFontSizeProperty = BindableProperty.Create(nameof(TextFontSize), typeof(double), typeof(RadioButton), 14d);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RadioButton), Color.Default);
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => { if ((bool)n) ((RadioButton)b).Checked?.Invoke(b, EventArgs.Empty); });

        public RadioButton()
        {
            Orientation = StackOrientation.Horizontal;
            var circle = new BoxView { WidthRequest = 16, HeightRequest = 16, CornerRadius = 8 };
            circle.SetBinding(BoxView.ColorProperty, new Binding(nameof(Color), source: this));
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(TextFontSize), source: this));
            Children.Add(circle);
            Children.Add(label);
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() =>
            {
                IsChecked = true;
                ClickCommand?.Execute(null);
            }) });
        }

        internal event EventHandler Checked;

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand ClickCommand { get => (ICommand)GetValue(ClickCommandProperty); set => SetValue(ClickCommandProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public double TextFontSize { get => (double)GetValue(TextFontSizeProperty); set => SetValue(TextFontSizeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    }
}
