/*
 * Tests of the Field Adjustable Luminaires page, reached from Home through Settings. Picking a
 * catalog number fills the driver, lumen and dimming lists and App.WriteData. Moving the lumen
 * slider recomputes the current. Holding a tag writes the luminaire packet, but only to the tag of
 * the luminaire's own driver. One test first adds its own catalog rows to the app's SQLite
 * database, before the page is opened.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObriVan.Constants;
using ObriVan.Custom_Controls;
using ObriVan.Model;
using ObriVan.Resources;
using ObriVan.View;
using ObriVan.ViewModel;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace ObriVan.Tests
{
    public class LuminaireTests : AppTest
    {
        /// <summary>From Home: Settings, Field Adjustable Luminaires, then picks the luminaire.</summary>
        private FieldAdjustableLuminairesViewModel PickLuminaire(string catalogNumber, Action<SQLiteConnection> addToCatalog = null)
        {
            StartHome();
            // Rows are added after StartHome has created the database and before the luminaire
            // page is opened.
            if (addToCatalog != null)
                using (var con = new SQLiteConnection(Phone.App.DBPath))
                    addToCatalog(con);
            Phone.Tap("Settings");
            Phone.Tap(AppResources.FIELD_ADJUSTABLE_LUMINAIRES);
            Assert.Equal(StaticClass.ReadWriteStatus.FIELDLUMINAIRES, Phone.App.CurrentStatus);
            var luminaires = Find<Dropdown>();
            // The luminaire is picked by its position in the drop-down's item list.
            Phone.Do(() => luminaires.SelectedIndex = luminaires.ItemsSource.IndexOf(catalogNumber));
            return ViewModel<FieldAdjustableLuminairesViewModel>();
        }

        [Fact]
        public void PickingALuminaireComputesItsDriverCurrentAndListsAndMovingLumensRecomputesIt()
        {
            var luminaire = PickLuminaire("FAL24-5000LM-40K");

            // FAL24 drives OVL40-1050-UNV (Imax 1050, floor 6554, trim floor top 62259); at its
            // 5000 lm maximum the cubic gives 1000 * (2e-9 * 5000² + 0.00018 * 5000 + 0.05) = 1000 mA.
            Assert.Equal("OVL40-1050-UNV", luminaire.txtDriverCatalogNumber);
            Assert.Equal("1000", luminaire.txtDriverOutputCurrent);
            // Lumen steps of 250 from the 5000 lm maximum down to 3000, nine entries in all.
            Assert.Equal(new double[] { 5000, 4750, 4500, 4250, 4000, 3750, 3500, 3250, 3000 }, luminaire.OutputCurrentItemSource);
            // 6554 / 65535 × 1050 ≈ 105.0 and 62259 / 65535 × 1050 ≈ 997.5, shown as 105 and 998.
            Assert.Equal("105", luminaire.DimLevelItemSource.First());
            Assert.Equal("998", luminaire.DimLevelItemSource.Last());
            Assert.Equal(Enumerable.Range(1, 99).Select(x => x.ToString()), luminaire.DimmingLevelPercentageItemSource);
            // Minimum dim level 20 % of the output current.
            Assert.Equal("200", luminaire.DimmingLevelValue);
            // 200 of 1000 mA is 20 %.
            Assert.Equal("20", luminaire.DimmingLevelPercentage);
            // The same WriteData object is checked again after the slider move, so the page
            // updates it in place.
            var writeData = Phone.App.WriteData;
            Assert.Equal(103, writeData.DriverCatId);
            Assert.Equal(1050, writeData.Imax);
            Assert.Equal(1000, writeData.OutputCurrentValue);
            Assert.Equal(200, writeData.DimmingCurrent);
            Assert.DoesNotContain(Phone.Log, x => x.StartsWith("[toast]"));

            // The slider snaps to the nearest lumen step: 4000 lm gives 1000 * (0.032 + 0.72 + 0.05).
            Phone.Do(() => Find<Slider>().Value = 4100);
            Assert.Equal("4000", luminaire.OutputCurrentListSelectedIndex);
            Assert.Equal("802", luminaire.txtDriverOutputCurrent);
            Assert.Equal(802, writeData.OutputCurrentValue);
            // The dimming current stays at 200 mA while the output current drops to 802.
            Assert.Equal(200, writeData.DimmingCurrent);
        }

        [Fact]
        public void ALuminaireWithoutLumenStepsOffersOnlyItsMaximum()
        {
            FieldAdjustableLuminairesViewModel luminaire = null;
            // Picking runs on a worker task so that, if it hangs on a zero lumen step, the
            // 30-second wait below fails the test instead of stalling the run.
            var picked = Task.Run(() => luminaire = PickLuminaire("FAL00-5000LM-40K", con =>
            {
                // Copies lumen-step row 1 under id 3 with a step of zero.
                var steps = con.Get<luminaire_catalog_number_list>(1);
                steps.LuminaireCatalogNumberID = 3;
                steps.DeltaProgrammableLumens = 0;
                con.Insert(steps);
                // Copies ordering row 1 as the new luminaire FAL00-5000LM-40K, pointing at the
                // id-3 step row.
                var ordering = con.Get<luminaire_table>(1);
                ordering.LuminaireOrderingCodeID = 3;
                ordering.LuminaireCatalogNumber = "FAL00-5000LM-40K";
                ordering.LuminaireCatalogNumberID = 3;
                con.Insert(ordering);
            }));

            Assert.True(picked.Wait(TimeSpan.FromSeconds(30)));
            // With no step, only the maximum is offered, and the current is the same 1000 mA as at
            // 5000 lm.
            Assert.Equal(new double[] { 5000 }, luminaire.OutputCurrentItemSource);
            Assert.Equal("1000", luminaire.txtDriverOutputCurrent);
        }

        [Fact]
        public void TapWritesThePacketToTheLuminairesDriverRefusesAnotherDriverAndBackRestoresHome()
        {
            PickLuminaire("FAL24-5000LM-40K");
            // The percentage drop-down is found by its "%" unit label. 50 % of 1000 mA gives 500.
            Phone.Do(() => Find<InputKitDropDown>(x => x.UnitLabel == "%").SelectedItem = "50");
            Assert.Equal(500, Phone.App.WriteData.DimmingCurrent);

            // Distinct byte values 1 to 34 let each slice of the written packet be traced back to
            // its position in the tune data.
            var tuneData = Enumerable.Range(1, 34).Select(x => (byte)x).ToArray();
            var driverTag = Tag(103, tuneData);
            Phone.Hold(driverTag);
            // Pages 96, 100 and 104 are read in turn, and the first 40 bytes are the written
            // packet.
            var written = new[] { 96, 100, 104 }.SelectMany(driverTag.ReadPages).Take(40).ToArray();
            Assert.Equal(Phone.App.WriteData.GetNFCLuminairesPacket(), written);
            Assert.Equal(new byte[] { 0x27, 0x05, 0, 0 }, written.Take(4));
            // 1000 / 1050 * 65535 = 62414 = 0xF3CE; 500 / 1050 * 65535 = 31207 = 0x79E7.
            Assert.Equal(new byte[] { 0xCE, 0xF3, 0xE7, 0x79 }, written.Skip(8).Take(4));
            // The 26 bytes after the two currents are copied from the tag's tune data, starting at
            // its ninth byte.
            Assert.Equal(tuneData.Skip(8), written.Skip(12).Take(26));
            // The entry second from last is the sound played before the final alert.
            Assert.Equal("[sound] " + ProjectConstants.SUCCESS_SOUND, Phone.Log[Phone.Log.Count - 2]);
            Assert.Contains(AppResources.TAG_WRITE_SUCESS_MSG, LastAlert);

            var otherTag = Tag(104, tuneData);
            // Id 104 is not the luminaire's driver (103), so page 96 onward stays zero.
            Phone.Hold(otherTag);
            Assert.Equal(new byte[16], otherTag.ReadPages(96));
            Assert.Equal("[sound] " + ProjectConstants.ERROR_SOUND, Phone.Log[Phone.Log.Count - 2]);
            Assert.Contains(AppResources.WRONG_DRIVER, LastAlert);

            // The back image is found as the image that carries a gesture recognizer. It returns
            // to Home with the Read status.
            Phone.Tap(Find<Image>(x => x.GestureRecognizers.Count > 0));
            Assert.IsType<HomePage>(Phone.Top);
            Assert.Equal(StaticClass.ReadWriteStatus.READ, Phone.App.CurrentStatus);
        }
    }
}
