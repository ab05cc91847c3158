using Xamarin.Forms;

namespace ObriVan.Effects
{
    /// <summary>
    /// Links to the platform effect registered as "ObriVan.SliderEffect". The name must match
    /// that registration.
    /// </summary>
    public class SliderValueChangeEffect:RoutingEffect
    {
        public SliderValueChangeEffect() : base("ObriVan.SliderEffect")
        {
        }
    }
}
