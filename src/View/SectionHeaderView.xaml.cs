using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SectionHeaderView : ContentView
    {
        public SectionHeaderView()
        {
            InitializeComponent();

            // Makes the XAML bindings inside resolve against this control's own bindable
            // properties, so LabelText, LabelTextColor and LineColor drive the label and the line.
            // The control itself keeps the page's context for bindings set on it.
            Content.BindingContext = this;
        }

        /// <summary>
        /// Bindings to LabelText default to two-way, while the two colour properties below default
        /// to one-way and start as black.
        /// </summary>
        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create("LabelText", typeof(string), typeof(SectionHeaderView), default(string), BindingMode.TwoWay);

        public static readonly BindableProperty LabelTextColorProperty =
            BindableProperty.Create("LabelTextColor", typeof(Color), typeof(SectionHeaderView), Color.Black, BindingMode.OneWay);

        public static readonly BindableProperty LineColorProperty =
            BindableProperty.Create("LineColor", typeof(Color), typeof(SectionHeaderView), Color.Black, BindingMode.OneWay);

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set
            {
                SetValue(LabelTextProperty, value);
            }
        }

        public Color LabelTextColor
        {
            get => (Color)GetValue(LabelTextColorProperty);
            set
            {
                SetValue(LabelTextColorProperty, value);
            }
        }

        public Color LineColor
        {
            get => (Color)GetValue(LineColorProperty);
            set
            {
                SetValue(LineColorProperty, value);
            }
        }
    }
}
