/*
 * Holds a bottom tab bar whose three labels take their text colors from three bindable color
 * properties on the view. The constructor binds each label's TextColor to its property with this
 * view as the source, so assigning a property, directly or through a page binding, recolors the
 * matching label.
 */
namespace ObriVan.View {
    using System.ComponentModel;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CustomBottomTab : global::Xamarin.Forms.ContentView, INotifyPropertyChanged {
        
        /// <summary>
        /// Home defaults to White and the other two tabs to LightGray. TwoWay is the default mode,
        /// so a page binding without a mode also writes changes back.
        /// </summary>
        public static readonly global::Xamarin.Forms.BindableProperty HometxtColorProperty = global::Xamarin.Forms.BindableProperty.Create("HometxtColor", typeof(global::Xamarin.Forms.Color), typeof(global::ObriVan.View.CustomBottomTab), global::Xamarin.Forms.Color.White, BindingMode.TwoWay);
        
        public static readonly global::Xamarin.Forms.BindableProperty QuickCrosstxtColorProperty = global::Xamarin.Forms.BindableProperty.Create("QuickCrosstxtColor", typeof(global::Xamarin.Forms.Color), typeof(global::ObriVan.View.CustomBottomTab), global::Xamarin.Forms.Color.LightGray, BindingMode.TwoWay);
        
        public static readonly global::Xamarin.Forms.BindableProperty SettingstxtColorProperty = global::Xamarin.Forms.BindableProperty.Create("SettingstxtColor", typeof(global::Xamarin.Forms.Color), typeof(global::ObriVan.View.CustomBottomTab), global::Xamarin.Forms.Color.LightGray, BindingMode.TwoWay);
        
        public Color HometxtColor {
            get { return (Color)GetValue(HometxtColorProperty); }
            set { SetValue(HometxtColorProperty, value); }
        }
        
        public Color QuickCrosstxtColor {
            get { return (Color)GetValue(QuickCrosstxtColorProperty); }
            set { SetValue(QuickCrosstxtColorProperty, value); }
        }
        
        public Color SettingstxtColor {
            get { return (Color)GetValue(SettingstxtColorProperty); }
            set { SetValue(SettingstxtColorProperty, value); }
        }
        
        public CustomBottomTab() {
            // This must run before the SetBinding calls, because it creates the named labels.
            InitializeComponent();
            // The paths are plain strings, so renaming a property silently breaks its binding.
            HomeLabel.SetBinding(Label.TextColorProperty, new Binding("HometxtColor", BindingMode.TwoWay, source: this));
            QuickCrossLabel.SetBinding(Label.TextColorProperty, new Binding("QuickCrosstxtColor", BindingMode.TwoWay, source: this));
            SettingsLabel.SetBinding(Label.TextColorProperty, new Binding("SettingstxtColor", BindingMode.TwoWay, source: this));
        }
    }
}
