/*
 * A framed selector over ItemsSource. A label shows SelectedItem and a second label shows
 * UnitLabel, both inside a Frame whose border colour and corner radius come from the control's own
 * properties. Every setting is a bindable property. The constructor binds the inner views to those
 * properties with the control itself as the binding source, so they follow changes without any
 * BindingContext. A change of SelectedItem runs OnSelectedItemChanged, which looks the item up in
 * ItemsSource and raises SelectedItemChanged with its text and index.
 */
using System;
using System.Collections;
using Plugin.InputKit.Shared.Utils;
using Xamarin.Forms;

namespace ObriVan.Custom_Controls
{
    /// <summary>
    /// A framed dropdown over ItemsSource with a unit label. Every change of SelectedItem, by the
    /// user or through its binding, raises SelectedItemChanged with the item's text as NewItem.
    /// </summary>
    public class InputKitDropDown : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(InputKitDropDown), null);
        /// <summary>
        /// TwoWay by default, so an item set on the control flows back to the view model property
        /// it is bound to. The changed callback runs only when the new value differs from the old
        /// one, so setting the same item again raises nothing.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(InputKitDropDown), null, BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(InputKitDropDown), Color.Black);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(InputKitDropDown), Color.Black);
        public static readonly BindableProperty AnnotationColorProperty = BindableProperty.Create(nameof(AnnotationColor), typeof(Color), typeof(InputKitDropDown), Color.Gray);
        public static readonly BindableProperty ValidationMessageProperty = BindableProperty.Create(nameof(ValidationMessage), typeof(string), typeof(InputKitDropDown), null);
        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(InputKitDropDown), true);
        public static readonly BindableProperty UnitLabelProperty = BindableProperty.Create(nameof(UnitLabel), typeof(string), typeof(InputKitDropDown), null);
        /// <summary>
        /// The defaults 0f and 14d must match the declared float and double types, since
        /// BindableProperty.Create rejects a default of another type.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(InputKitDropDown), 0f);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(InputKitDropDown), 14d);

        public event EventHandler<SelectedItemChangedArgs> SelectedItemChanged;

        public InputKitDropDown()
        {
            var text = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = TextAlignment.Center };
            // The source is this control, not the BindingContext, so the label keeps following
            // SelectedItem whatever context the page gives it.
            text.SetBinding(Label.TextProperty, new Binding(nameof(SelectedItem), source: this));
            text.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            text.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            var unit = new Label { VerticalTextAlignment = TextAlignment.Center };
            unit.SetBinding(Label.TextProperty, new Binding(nameof(UnitLabel), source: this));
            unit.SetBinding(Label.TextColorProperty, new Binding(nameof(AnnotationColor), source: this));
            // The padding is 8 on the left and right and 0 on the top and bottom. The two labels
            // sit side by side, with the item text expanding to push the unit label to the right
            // edge.
            var frame = new Frame { Padding = new Thickness(8, 0), Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { text, unit } } };
            // Border colour and corner radius are bound rather than copied, so changing them after
            // construction still reaches the frame.
            frame.SetBinding(Frame.BorderColorProperty, new Binding(nameof(BorderColor), source: this));
            frame.SetBinding(Frame.CornerRadiusProperty, new Binding(nameof(CornerRadius), source: this));
            Content = frame;
        }

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Color AnnotationColor { get => (Color)GetValue(AnnotationColorProperty); set => SetValue(AnnotationColorProperty, value); }
        public string ValidationMessage { get => (string)GetValue(ValidationMessageProperty); set => SetValue(ValidationMessageProperty, value); }
        public bool IsEditable { get => (bool)GetValue(IsEditableProperty); set => SetValue(IsEditableProperty, value); }
        public string UnitLabel { get => (string)GetValue(UnitLabelProperty); set => SetValue(UnitLabelProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

        /// <summary>
        /// The cast is safe because the property is registered with InputKitDropDown as its owner
        /// type.
        /// </summary>
        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var dropDown = (InputKitDropDown)bindable;
            // The index is -1 when there is no ItemsSource or the item is not in it. For example,
            // with items ["A", "B"], choosing "B" gives index 1, and clearing the selection to
            // null gives NewItem null and index -1.
            int index = dropDown.ItemsSource?.IndexOf(newValue) ?? -1;
            dropDown.SelectedItemChanged?.Invoke(dropDown, new SelectedItemChangedArgs(newValue?.ToString(), index));
        }
    }
}
