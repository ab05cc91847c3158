// Stand-in for the Xamarin.Essentials package, whose served build is only a reference assembly
// off-phone. It holds the one member ObriVan calls.
using System.Reflection;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        /// <summary>The version of the running app's assembly.</summary>
        public static string CurrentVersion =>
            (Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly()).GetName().Version.ToString();
    }
}
