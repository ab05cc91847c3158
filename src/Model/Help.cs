/*
 * Holds the three strings of one driver help entry, set once by the constructor; these plain
 * auto-properties never call the base class's change notification.
 */
using ObriVan.ViewModel;

namespace ObriVan.Model
{
    class Help : BaseViewModel
    {
        public string DriverNameHeader { get; set; }
        public string DriverImage { get; set; }
        public string DriverDescription { get; set; }

        public Help(string driverNameHeader, string driverImage, string driverDescription)
        {
            DriverNameHeader = driverNameHeader;
            DriverImage = driverImage;
            DriverDescription = driverDescription;
        }
    }
}
