using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    public partial class ReadWriteCustomControl : ContentView
    {
        /// <summary>
        /// Bindable border colour, black unless set; two-way binding writes control-side changes
        /// back to the source.
        /// </summary>
        public static readonly BindableProperty FrameBorderColorProperty =
            BindableProperty.Create(nameof(FrameBorderColor), typeof(Color), typeof(ReadWriteCustomControl), Color.Black, BindingMode.TwoWay);

        public Color FrameBorderColor
        {
            get { return (Color)GetValue(FrameBorderColorProperty); }
            set { SetValue(FrameBorderColorProperty, value); }
        }
    }
}
