/*
 * End-to-end tests of the app's Android services driven through Device. They cover printing from
 * another app into the pull print queue and releasing it, a job that fails on release, and a
 * cancelled job. They also cover the print service refusing an unregistered install, push
 * notifications and push token renewal. Helpers register with a version-4 code, write documents to
 * temp files, read the job count off the main page and read values from the app's stored JSON
 * files.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Launcher.Tests
{
    /// <summary>
    /// The app's Android services as the system drives them: printing from another app through the
    /// print service, push messages and tokens, the sign-in callback; for dave@example.com.
    /// </summary>
    public class AndroidServiceTests
    {
        private const string Dave = "dave@example.com";

        [Fact]
        public void PrintingFromAnotherAppQueuesTheJobWhichCompletesWhenReleased()
        {
            // The print command hands the temp file to the print service. Resume brings the app
            // forward, and Print all with a scan of PRINTER-7 releases the waiting jobs. The 30 s
            // wait gives the release time to complete.
            var run = new Device().Run(Registered("print " + Document("dave-report.txt"), "resume", "tap Close", "tap Print all", "scan PRINTER-7", "wait 30"));
            var print = Device.After(run, "print");
            // The print dialog lists the printer's media, color and duplex choices as the print
            // service reports them.
            Assert.Contains("[print dialog] printers: Secure Pull Print (media ISO A4, ISO A3, Letter; color Monochrome, Color; duplex None, LongEdge, ShortEdge;", print);
            Assert.Contains("[device print] dave-report.txt: started", print);
            // The job list the main screen counts has the job.
            Assert.Equal(Jobs(print) + 1, Jobs(Device.After(run, "resume")));
            Assert.Contains("[device print] dave-report.txt: completed", Device.After(run, "wait 30"));
        }

        [Fact]
        public void APrintJobItsAccountCannotPayForFailsWhenReleased()
        {
            // 102 pages at the stand-in's 60 lines a page cost more than the Personal account holds.
            var run = new Device().Run(Registered("print " + Document("dave-poster.txt", 6100), "resume", "tap Close", "tap Print all", "scan PRINTER-7", "wait 30"));
            // The failure appears on the device's print status only after the release, in the
            // output of the wait.
            Assert.Contains("[device print] dave-poster.txt: failed", Device.After(run, "wait 30"));
        }

        [Fact]
        public void APrintJobCancelledOnRequestLeavesTheQueue()
        {
            // Cancelling the device's print job removes it, so the count after resume equals the
            // count seen while printing.
            var run = new Device().Run(Registered("print " + Document("dave-draft.txt"), "cancel print", "resume"));
            Assert.Contains("[device print] dave-draft.txt: canceled", Device.After(run, "cancel print"));
            Assert.Equal(Jobs(Device.After(run, "print")), Jobs(Device.After(run, "resume")));
        }

        [Fact]
        public void UnregisteredThePrintServiceSaysWhyAndPrintsNothing()
        {
            // This install has only closed the first screen and has not registered. The print
            // service shows a toast and the dialog reports that nothing was printed.
            var print = Device.After(new Device().Run("tap Continue", "print " + Document("dave-memo.txt")), "print");
            Assert.Contains("[device toast] Open the app and register this device first.", print);
            Assert.Contains("[print dialog] nothing printed", print);
        }

        [Fact]
        public void APushMessageShowsANotificationWhoseOpeningHandsItsIdToTheApp()
        {
            var device = new Device();
            // The push command carries the title and body separated by "|". Opening the
            // notification must store the message id from the push log line in preferences.json
            // under NotificationId.
            var push = Device.After(device.Run("tap Continue", "push Job ready | Your document is waiting", "open notification"), "push");
            Assert.Contains("[device notification] #23 Job ready: Your document is waiting", push);
            Assert.Equal(Regex.Match(push, @"\[push\] message (\w+)").Groups[1].Value, Stored(device, "preferences.json", "NotificationId"));
        }

        [Fact]
        public void ARegisteredDeviceSendsItsInfoAndARenewedPushTokenIsStored()
        {
            var device = new Device();
            device.Run(Registered());
            // The renewed token in the push log line must be the DeviceToken held in
            // preferences.json.
            var renewed = Device.After(device.Run("push token"), "push token");
            Assert.Equal(Regex.Match(renewed, @"\[push\] new token (\w+)").Groups[1].Value, Stored(device, "preferences.json", "DeviceToken"));

            // The cloud kept the device info the app sent at start: it can be removed.
            using var remove = new HttpRequestMessage(HttpMethod.Delete, Device.Server + "/SecurePullPrintMobileDataService/Devices")
            {
                Content = new StringContent(new JsonObject { ["Uuid"] = Android.Provider.Settings.Secure.GetString(null, Android.Provider.Settings.Secure.AndroidId) }.ToJsonString(), Encoding.UTF8, "application/json"),
            };
            // The delete uses the access token the app saved in secure-storage.json. 204 No
            // Content shows the server still held a device with this Android id.
            remove.Headers.Authorization = new("Bearer", Stored(device, "secure-storage.json", "access_token"));
            using var http = new HttpClient();
            Assert.Equal(HttpStatusCode.NoContent, http.Send(remove).StatusCode);
        }

        /// <summary>
        /// Each run closes the first screen, scans a version-4 code newly issued by the server's
        /// registration-codes endpoint, and closes the notice before the test's own commands.
        /// </summary>
        private static string[] Registered(params string[] then) =>
            new[] { "tap Continue", "tap Scan code", "scan " + Device.NewCodes(Dave)["version4"], "tap Close" }.Concat(then).ToArray();

        /// <summary>
        /// The main page shows the count alone on a line indented two spaces, followed by
        /// "Document" or "Documents". If that block is missing, the group is empty and int.Parse
        /// throws.
        /// </summary>
        private static int Jobs(string screen) => int.Parse(Regex.Match(screen, @"\n  (\d+)\n  Documents?\n").Groups[1].Value);

        /// <summary>
        /// Repeats the text line the given number of times into the temp folder, overwriting any
        /// file of that name, and returns the full path for the print command.
        /// </summary>
        private static string Document(string name, int lines = 1)
        {
            var path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(path, string.Concat(Enumerable.Repeat("Printed from another app\n", lines)));
            return path;
        }

        /// <summary>
        /// A missing key gives null, while a missing file or invalid JSON throws.
        /// </summary>
        private static string Stored(Device device, string file, string key) =>
            JsonNode.Parse(File.ReadAllText(Path.Combine(device.Data, file)))![key]?.ToString();
    }
}
