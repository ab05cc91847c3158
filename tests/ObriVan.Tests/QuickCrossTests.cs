/*
 * Tests of the Quick Cross search and its results page. Search fills the voltage and optional
 * dimming drop-downs, types the current and power, and taps Search. It reuses the page when it is
 * already on top, so repeated calls after a refused search stay on that page. The tests check the
 * drivers found, the prompt that offers all drivers when no chosen driver matches, the input
 * messages, and the bottom-bar moves to Home and Settings.
 */
using System.Linq;
using ObriVan.Custom_Controls;
using ObriVan.View;
using ObriVan.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace ObriVan.Tests
{
    public class QuickCrossTests : AppTest
    {
        private void Search(string voltage, string current, string power = "", string dimming = null)
        {
            // The last label with this text is taken as the bottom-bar entry.
            if (!(Phone.Top is QuickCrossPage))
                Phone.Tap(Phone.Find<Label>(x => x.Text == "Quick Cross").Last());
            var voltages = Find<Dropdown>();
            Phone.Do(() => voltages.SelectedIndex = voltages.Items.IndexOf(voltage));
            if (dimming != null)
            {
                // The second drop-down holds the dimming controls.
                var dimmers = Phone.Find<Dropdown>().ElementAt(1);
                Phone.Do(() => dimmers.SelectedIndex = dimmers.Items.IndexOf(dimming));
            }
            var entries = Phone.Find<CustomEntry>().ToList();
            Phone.Type(entries[0], current);
            // An empty power string is typed too, which clears any value left from a previous
            // call.
            Phone.Type(entries[1], power);
            Phone.Tap("Search");
        }

        [Fact]
        public void SearchShowsMatchingDriversAndSelectOpensWriteTab()
        {
            StartHome();
            Search("120-277", "600");

            Assert.IsType<QuickCrossResultPage>(Phone.Top);
            var results = ViewModel<QuickCrossResultViewModel>();
            Assert.True(results.isListViewVisible);
            // All three drivers rated for 600 mA at 120-277 V, in this order.
            Assert.Equal(new[] { "OVL25-700-UNV", "OVL40-1050-UNV", "OVS50-1400-UNV" }, results.QuickCrossResultList.Select(x => x.CatalogNum));
            var first = results.QuickCrossResultList[0];
            Assert.Equal(new[] { "600", "18-36", "0-10V", "9.5", "linear_can.png" }, new[] { first.OutPutCurrent, first.MinMaxVolatage, first.DimmingDesc, first.DriverLength, first.ImgDriver });
            // No activity indicator is left on the page once the results are shown.
            Assert.Empty(Phone.Find<Element>(x => x is CustomActivityIndicator));

            // The second Select belongs to OVL40-1050-UNV. It opens Home in Write mode with that
            // driver and the searched 600 mA.
            Phone.Tap(Phone.Find<Button>(x => x.Text == "Select").ElementAt(1));
            Assert.IsType<HomePage>(Phone.Top);
            var home = ViewModel<HomePageViewModel>();
            Assert.Equal(Constants.StaticClass.ReadWriteStatus.WRITE, ((App)Application.Current).CurrentStatus);
            Assert.Equal("OVL40-1050-UNV", home.DriverName);
            Assert.Equal("600", home.OutputCurrentListSelectedItem);
        }
    
        [Theory]
        [InlineData(true, new[] { "OVO100-2100-UNV" })]
        [InlineData(false, new string[0])]
        public void NoMatchingDefaultDriverOffersAllDrivers(bool searchAll, string[] found)
        {
            StartHome();
            // The queued answer replies to the prompt that offers to search all drivers.
            Phone.Answers.Enqueue(searchAll);
            Search("120-277", "2000");

            Assert.Contains("No driver in the chosen driver list matches", LastAlert);
            var results = ViewModel<QuickCrossResultViewModel>();
            Assert.Equal(found, results.QuickCrossResultList.Select(x => x.CatalogNum));
            // Declining leaves the list empty and shows the no-drivers state. Accepting finds the
            // 2100 mA driver.
            Assert.Equal(!searchAll, results.isNoDrivers);
        }

        [Fact]
        public void DimmingControlFindsTheDriversThatUseIt()
        {
            StartHome();
            // Of the drivers that handle 600 mA, choosing DALI keeps only the DALI driver.
            Search("120-277", "600", dimming: "DALI");

            Assert.Equal(new[] { "OVL30-700-DALI" }, ViewModel<QuickCrossResultViewModel>().QuickCrossResultList.Select(x => x.CatalogNum));
        }

        [Fact]
        public void MissingOrUnfinishedNumbersShowTheirMessageAndStay()
        {
            StartHome();
            // An empty current shows the mandatory-field message.
            Search("120-277", "");
            var quickCross = ViewModel<QuickCrossViewModel>();
            Assert.True(quickCross.ErrorMessageMandatoryIsVisible);

            // A trailing point in the power and, below, a trailing dash in the current count as
            // unfinished numbers.
            Search("120-277", "600", "25.");
            Assert.True(quickCross.ErrorMessageIsVisible);
            Search("120-277", "600-", "");
            Assert.True(quickCross.ErrorMessageIsVisible);
            Assert.IsType<QuickCrossPage>(Phone.Top);
        }

        [Fact]
        public void BottomBarOpensHomeAndSettingsAndClosingSettingsReselectsQuickCross()
        {
            StartHome();
            Phone.Tap("Quick Cross");
            Phone.Tap("Settings");
            var popup = Assert.IsType<SettingPopUpPage>(Phone.Top);
            Assert.Equal(Constants.StaticClass.ReadWriteStatus.SETTING, ((App)Application.Current).CurrentStatus);

            // Closing the popup puts Quick Cross back on top, in force and highlighted.
            Phone.Do(() => popup.SendBackgroundClicked());
            Assert.IsType<QuickCrossPage>(Phone.Top);
            Assert.Equal(Constants.StaticClass.ReadWriteStatus.QUICK_CROSS, ((App)Application.Current).CurrentStatus);
            Assert.Equal(Color.White, ViewModel<QuickCrossViewModel>().QuickCrosstxtColor);

            Phone.Tap("Home");
            Assert.IsType<HomePage>(Phone.Top);
            Assert.Equal(Constants.StaticClass.ReadWriteStatus.READ, ((App)Application.Current).CurrentStatus);
        }
    }
}
