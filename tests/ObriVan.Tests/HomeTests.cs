using System.IO;
using System.Linq;
using ObriVan.Custom_Controls;
using ObriVan.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace ObriVan.Tests
{
    public class HomeTests : AppTest
    {
        // Tune data of a 700 mA driver: linear curve, 600 mA, 70 mA dimming, 9 V, 1 V and 0.5 V.
        private static readonly byte[] TuneData = { 0x01, 0x00, 0x08, 0x00, 0x6D, 0xDB, 0x9A, 0x19, 0x28, 0x23, 0xE8, 0x03, 0xF4, 0x01 };

        private HomePageViewModel Home => ViewModel<HomePageViewModel>();

        /// <summary>
        /// The order matches the expected arrays below: driver name, output current, dimming level,
        /// dimming percentage, curve, then the full-bright, minimum-dim and dim-to-off voltages.
        /// </summary>
        private string[] Shown => new[] { Home.DriverName, Home.OutputCurrentListSelectedItem, Home.DimmingLevelValue, Home.DimmingPercentage, Home.DimmingCurveSelectedItem, Home.SelectedFullBrightVoltage, Home.SelectedMinDimVoltage, Home.SelectedDimToOffControlVoltage };

        [Fact]
        public void ReadTabShowsTheTagsDriverAndSettings()
        {
            StartHome();
            // Catalog id 102 is expected to show as OVL25-700-UNV.
            Phone.Hold(Tag(102, TuneData));

            // The percentage follows from the level and the current: 70 of 600 mA is about 11.7 %,
            // shown as 12.
            Assert.Equal(new[] { "OVL25-700-UNV", "600", "70", "12", "Linear", "9.0", "1.0", "0.5" }, Shown);
            Assert.True(Home.IsOutputCurrentReadOnly);
            Assert.False(Home.IsEnable);
            // Skipping all but the last two log entries leaves the sound, then the alert that
            // followed it.
            Assert.Equal(new[] { "[sound] success.wav", "[alert] Alert: The tag was read. [OK]" }, Phone.Log.Skip(Phone.Log.Count - 2));
        }

        [Fact]
        public void ReadTabRefusesUnknownDriversAndUnreadableTags()
        {
            StartHome();
            // Id 999 matches no supported driver, so nothing is shown and DriverName stays null.
            Phone.Hold(Tag(999, TuneData));
            Assert.Equal(new[] { "[sound] error.wav", "[alert] Alert: This driver is not supported currently. [OK]" }, Phone.Log.Skip(Phone.Log.Count - 2));
            Assert.Null(Home.DriverName);

            // The file behind this tag was never created, so reading it fails and gives the
            // read-again alert.
            Phone.Hold(new Host.TagFile(Path.Combine(DataFolder, "missing.txt")));
            Assert.Equal(new[] { "[sound] error.wav", "[alert] Alert: The tag could not be read. Please hold the phone to the driver again. [OK]" }, Phone.Log.Skip(Phone.Log.Count - 2));
        }
    
        /// <summary>Opens the Write tab and sets a driver's values as a user would.</summary>
        private void SetWriteValues(string driver, string outputCurrent)
        {
            StartHome();
            Phone.Tap("Write");
            // Drop-down indexes as this helper uses them: 0 picks the driver, 1 the dimming
            // percentage, 3 the curve and 4 the full-bright voltage. Index 2 is left as it is.
            var dropDowns = Phone.Find<InputKitDropDown>().ToList();
            Phone.Do(() => dropDowns[0].SelectedItem = driver);
            // The driver is set first because the entered current is judged against that driver's
            // range (140 to 700 mA for OVL25-700-UNV, per the test below).
            Phone.Type(Find<CustomEntry>(), outputCurrent);
            Phone.Do(() =>
            {
                dropDowns[1].SelectedItem = "20";
                dropDowns[3].SelectedItem = "Logarithmic 2";
                dropDowns[4].SelectedItem = "8.5";
                // The second slider sets the minimum-dim voltage. 2.04 reads back from the tag as
                // 2.0.
                Phone.Find<Slider>().ElementAt(1).Value = 2.04;
            });
        }

        [Fact]
        public void WriteTabWritesTheSettingsThatTheReadTabThenShows()
        {
            SetWriteValues("OVL25-700-UNV", "600");
            Assert.Equal(new[] { "140", "700" }, new[] { Home.MinOutputCurrent.ToString(), Home.MaxOutputCurrent.ToString() });
            Assert.Equal(Enumerable.Range(1, 99).Select(x => x.ToString()), Home.DimmingPercentageList);
            // A visit to a page that writes its own settings leaves the Write tab's in force.
            Phone.Tap("Settings");
            Phone.Tap("Field Adjustable Luminaires");
            Phone.Tap(Find<Image>(x => (x.Source as FileImageSource)?.File == "back_arrow.png"));
            var tag = Tag(102, TuneData);
            Phone.Hold(tag);
            Assert.Equal(new[] { "[sound] success.wav", "[alert] Alert: The tag was written. [OK]" }, Phone.Log.Skip(Phone.Log.Count - 2));

            Phone.Tap("Read");
            Phone.Hold(tag);
            // 120 is 20 % of 600. The dim-to-off value 0.5 is the tag's earlier value, since
            // SetWriteValues never changes it.
            Assert.Equal(new[] { "OVL25-700-UNV", "600", "120", "20", "Logarithmic 2", "8.5", "2.0", "0.5" }, Shown);
        }
    
        [Fact]
        public void WriteTabRefusesAnotherDriversTagAndACurrentOutOfRange()
        {
            // 800 mA is above the 700 mA maximum, so the error shows and the write below is
            // refused.
            SetWriteValues("OVL25-700-UNV", "800");
            Assert.True(Home.OutputCurrentErrorVisibility);
            var tag = Tag(102, TuneData);
            Phone.Hold(tag);
            Assert.Equal(new[] { "[sound] error.wav", "[alert] Alert: Please enter an output current within the driver's range. [OK]" }, Phone.Log.Skip(Phone.Log.Count - 2));

            Phone.Type(Find<CustomEntry>(), "600");
            Assert.False(Home.OutputCurrentErrorVisibility);
            // The settings are for catalog id 102, so a tag of id 101 is refused as another
            // driver's.
            Phone.Hold(Tag(101, TuneData));
            Assert.Equal("[alert] Alert: This tag belongs to another driver. [OK]", LastAlert);
            // The 16 bytes from page 96 of the first tag are still zero: the out-of-range attempt
            // wrote nothing to it.
            Assert.Equal(new byte[16], tag.ReadPages(96));
        }
    
        [Fact]
        public void ClosingSettingsPutsTheSelectedTabBackInForce()
        {
            StartHome();
            Phone.Tap("Write");
            Phone.Tap("Settings");
            var popup = Assert.IsType<View.SettingPopUpPage>(Phone.Top);
            Assert.Equal(Constants.StaticClass.ReadWriteStatus.SETTING, ((App)Application.Current).CurrentStatus);
            Assert.Equal("Home", Constants.StaticClass.strSettingFlag);

            // Tapping the popup background closes Settings. Status returns to the Write tab that
            // was selected, and Home's text colour is white again.
            Phone.Do(() => popup.SendBackgroundClicked());
            Assert.Equal(Constants.StaticClass.ReadWriteStatus.WRITE, ((App)Application.Current).CurrentStatus);
            Assert.Equal(Color.White, Home.HometxtColor);
        }
    }
}
