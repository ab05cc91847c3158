using ObriVan.Models;
using ObriVan.SongType;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickCrossResultPage : ContentPage
    {
        /// <summary>
        /// Compiled XAML surfaces markup errors at build time instead of when the page opens.
        /// </summary>
        public QuickCrossResultPage() {
            // Must run first; it creates the listview field declared in the XAML.
            InitializeComponent();
        }
    }
}
