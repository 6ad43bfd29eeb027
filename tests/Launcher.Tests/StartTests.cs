/*
 * Checks that the privacy screen appears only on the first start of a device: there it opens the
 * privacy statement link and Continue leads to the unregistered screen, and a second run of the
 * same device starts directly on the unregistered screen.
 */
namespace Launcher.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsPrivacyThenUnregisteredAndTheNextStartSkipsIt()
        {
            var device = new Device();
            var first = device.Run("tap Privacy statement", "tap Continue");
            // Only the output before the first "> " is checked, so the privacy page must be the
            // screen the app starts on.
            Assert.Contains("==== PrivacyPage ====", first.Substring(0, first.IndexOf("> ")));
            Assert.Contains("[browser] opens https://", Device.After(first, "tap Privacy statement"));
            Assert.Contains("==== UnregisteredPage ====", Device.After(first, "tap Continue"));

            // A run with no commands just starts the app again, using the state stored by the
            // first run.
            var second = device.Run();
            Assert.DoesNotContain("PrivacyPage", second);
            Assert.Contains("==== UnregisteredPage ====", second);
        }
    }
}
