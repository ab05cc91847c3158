/*
 * Checks the first launch. The disclaimer shows Finish without Next, and tapping Finish opens
 * Home. A second start on the same data folder goes straight to Home, so the acceptance is kept
 * there.
 */
using ObriVan.View;
using ObriVan.ViewModel;
using Xunit;

namespace ObriVan.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void FreshStartShowsDisclaimerUntilFinishThenOpensHome()
        {
            StartApp();
            Assert.IsType<DisclaimerPage>(Phone.Top);
            var disclaimer = ViewModel<DisclaimerPageViewModel>();
            Assert.False(disclaimer.IsNextButtonVisible);
            Assert.True(disclaimer.IsFinishButtonVisible);

            Phone.Tap("Finish");
            Assert.IsType<HomePage>(Phone.Top);

            StartApp();
            Assert.IsType<HomePage>(Phone.Top);
        }
    }
}
