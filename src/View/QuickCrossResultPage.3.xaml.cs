using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ObriVan.View
{
    public partial class QuickCrossResultPage : ContentPage
    {
    }
}
