/*
 * Tests the Settings popup's pages: the Driver List modes and their effect on Quick Cross results,
 * Programming Options' basic dimming, and Help. The helpers at the end open an entry from
 * Settings, tap the on-screen back arrow, send the device back button, and search Quick Cross by
 * output current alone.
 */
using System.Collections.Generic;
using System.Linq;
using ObriVan.Constants;
using ObriVan.Custom_Controls;
using ObriVan.Model;
using ObriVan.Resources;
using ObriVan.View;
using ObriVan.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace ObriVan.Tests
{
    /// <summary>
    /// The pages of the Settings popup, opened from the bottom bar as a user would.
    /// </summary>
    public class SettingsTests : AppTest
    {
        [Fact]
        public void DriverListModeAndCustomChoiceChangeWhatQuickCrossFinds()
        {
            StartHome();
            OpenFromSettings("Driver List");
            // A fresh data folder starts in Default mode.
            Assert.True(ViewModel<DriverListViewModel>().isDefaultTrue);
            Phone.Tap("All Drivers");
            DeviceBack();
            Assert.IsType<HomePage>(Phone.Top);

            // The 2100 mA driver is not a default driver: only All drivers finds it without asking.
            Phone.Tap("Quick Cross");
            Assert.Equal(new[] { "OVO100-2100-UNV" }, Search("2000"));
            // No alert means All mode found the driver without asking.
            Assert.Null(LastAlert);
            TapBackArrow();

            OpenFromSettings("Driver List");
            Assert.True(ViewModel<DriverListViewModel>().isAllTrue);
            Phone.Tap("Custom Drivers");
            // Custom mode lists the drivers under one header for each maximum current, five groups
            // here.
            Assert.Equal(new[] { "500 mA", "700 mA", "1050 mA", "1400 mA", "2100 mA" }, ViewModel<DriverListViewModel>().CustomDriverList.Where(x => x.isVisibleHeader).Select(x => x.GroupMaxI_Out));
            DeviceBack();
            // Leaving Custom with no driver toggled gives a warning and keeps the list page open.
            Assert.Contains(AppResources.ALL_DRIVER_UNSELECTED_WARNING, LastAlert);
            Assert.IsType<DriverListPage>(Phone.Top);

            var toggle = Find<Switch>(x => (x.BindingContext as bllst_catalog_list)?.CatalogNum == "OVL25-700-UNV");
            Phone.Do(() => toggle.IsToggled = true);
            // The back arrow returns to Quick Cross, where Settings was opened, with its status
            // back in force.
            TapBackArrow();
            Assert.IsType<QuickCrossPage>(Phone.Top);
            Assert.Equal(StaticClass.ReadWriteStatus.QUICK_CROSS, ((App)Application.Current).CurrentStatus);
            Assert.Equal(new[] { "OVL25-700-UNV" }, Search("700"));
            TapBackArrow();

            OpenFromSettings("Driver List");
            Assert.True(ViewModel<DriverListViewModel>().isCustomTrue);
            // Reopening shows Custom mode with only that driver's switch on.
            Assert.Equal(new[] { "OVL25-700-UNV" }, Phone.Find<Switch>(x => x.IsToggled).Select(x => ((bllst_catalog_list)x.BindingContext).CatalogNum).Distinct());
        }

        [Fact]
        public void BasicDimmingIsStoredShownOnReopeningAndHidesHomeDimming()
        {
            StartHome();
            OpenFromSettings("Programming Options");
            Assert.True(ViewModel<ProgrammingOptionsViewModel>().isAdvancedDimm);
            Phone.Tap("Basic Dimming");
            TapBackArrow();

            var home = ViewModel<HomePageViewModel>();
            // Basic dimming hides the curve on Home.
            Assert.False(home.IsDimmingCurveVisible);
            Assert.Equal(Color.White, home.HometxtColor);
            Assert.Equal(Color.LightGray, home.SettingstxtColor);

            OpenFromSettings("Programming Options");
            var options = ViewModel<ProgrammingOptionsViewModel>();
            Assert.True(options.isBasicDimm);
            Assert.False(options.isAdvancedDimm);
        }

        [Fact]
        public void HelpListsTheThreeDriverKindsAndTheVersion()
        {
            StartHome();
            OpenFromSettings("Help");
            var help = ViewModel<HelpViewModel>();
            Assert.Equal(new[] { "linear_driver.png", "square_can_driver.png", "outdoor_driver.png" }, help.HelpList.Select(x => x.DriverImage));
            Assert.All(help.HelpList, x => Assert.NotEmpty(Phone.Find<Label>(l => l.Text == x.DriverNameHeader)));
            // The version comes from VersionTracking.CurrentVersion.
            Assert.False(string.IsNullOrEmpty(help.AppVersion));

            DeviceBack();
            Assert.IsType<HomePage>(Phone.Top);
        }

        private void OpenFromSettings(string entry)
        {
            Phone.Tap("Settings");
            Phone.Tap(entry);
        }

        private void TapBackArrow() => Phone.Tap(Find<Image>(x => (x.Source as FileImageSource)?.File == "back_arrow.png"));

        private void DeviceBack()
        {
            // The page is taken before Do so that the back press goes to the page that was on top.
            var page = Phone.Top;
            Phone.Do(() => page.SendBackButtonPressed());
        }

        /// <summary>
        /// Expects the Quick Cross page on top, and returns the catalog numbers shown on the
        /// results page.
        /// </summary>
        private IEnumerable<string> Search(string outputCurrent)
        {
            Phone.Type(Find<CustomEntry>(), outputCurrent);
            Phone.Tap("Search");
            return ViewModel<QuickCrossResultViewModel>().QuickCrossResultList.Select(x => x.CatalogNum);
        }
    }
}
