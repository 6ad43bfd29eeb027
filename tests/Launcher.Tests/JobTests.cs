/*
 * End-to-end tests of the job screens through the launcher, with jobs submitted to the cloud queue
 * over IPP as a PC would send them. Each test makes a new user name so queues do not mix,
 * registers with a version-4 code, and checks the screens with Device.After. Queue state is
 * checked with Get-Job-Attributes. The private Run, Screens and Commands let a test act between
 * commands: Commands waits for each screen before handing out the next line. It runs the meanwhile
 * action at every line that starts with "!".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Evritro.Printing.Ipp;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;
using Evritro.Printing.Ipp.Constants;
using Evritro.Printing.Ipp.Extensions;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;
using Microsoft.Extensions.Logging.Abstractions;
using Uri = System.Uri;

namespace Launcher.Tests
{
    /// <summary>
    /// The waiting jobs at work: print all, the job list, release of the selected jobs, delete, the
    /// billing accounts, help and settings. Each test is a user of its own (carol.*@example.com), whose
    /// jobs a PC sends to the cloud stand-in's queue with IPP.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Every IPP call goes to this one queue URI; jobs are told apart by requesting-user-name.
        /// </summary>
        private const string Queue = "ipps://api.insights.partner.example/ipp/print/6f1c2b9e-3d4a-4c1e-9b7f-2a5d8e0c4f17";

        [Fact]
        public void ReleasingTheSelectedJobsThenPrintingAllSendsEachJobToItsScannedPrinter()
        {
            var user = NewUser();
            // The final assertion reads jobs.Values and expects them in the order memo1 to memo5.
            var jobs = new[] { "memo1", "memo2", "memo3", "memo4", "memo5" }.ToDictionary(n => n, n => Submit(user, n + ".txt"));
            // Trace: memo1 and memo2 are released at printer-8, leaving 3 jobs. The first Print
            // all is closed and Back is tapped without a scan, so 3 jobs remain. The second Print
            // all, with a scan of printer-7, releases memo3 to memo5 and leaves 0.
            var run = new Device().Run(Registered(user,
                "tap Document list", "tap memo1", "tap memo2", "tap Print", "scan printer-8", "wait 25", "back",
                "tap Print all", "tap Close", "tap Back", "tap Print all", "tap Close", "scan printer-7", "wait 26"));

            var list = Device.After(run, "wait 25");
            Assert.Contains("- [memo3.txt", list);
            Assert.DoesNotContain("memo2.txt", list);
            // [^>]* keeps the match inside one command's output, because each command line starts
            // with ">".
            Assert.Matches(@"==== MainPage ====[^>]*\n  3\n  Documents\n", Device.After(run, "back"));
            Assert.Matches(@"==== MainPage ====[^>]*\n  3\n  Documents\n", Device.After(run, "tap Back"));
            Assert.Matches(@"==== MainPage ====[^>]*\n  0\n  Document\n", Device.After(run, "wait 26"));
            // The queue's output-device-assigned attribute names the printer each job went to.
            Assert.Equal(new[] { "printer-8", "printer-8", "printer-7", "printer-7", "printer-7" }, jobs.Values.Select(id => ReleasedAt(user, id)));
        }

        [Fact]
        public void TheJobListShowsTheJobsPicksUpANewOneAndTogglesTheSelection()
        {
            var user = NewUser();
            Submit(user, "plan.txt");
            Submit(user, "budget.txt");
            // late.txt is sent only when the "!" line is reached, after the list first appears.
            // The first list therefore lacks it, and Refresh picks it up.
            var run = Run(new Device(), () => Submit(user, "late.txt"),
                Registered(user, "tap Document list", "!a PC sends late.txt", "tap Refresh", "tap Select all", "tap budget"));

            var list = Device.After(run, "tap Document list");
            // A row shows the name, the account, another field, the page count 1 with the singular
            // "page", and an age in seconds.
            Assert.Matches(@"- \[budget\.txt \| Personal \| .* \| 1 \| page \| \d+s\]", list);
            Assert.DoesNotContain("late.txt", list);
            Assert.Contains("- [late.txt", Device.After(run, "tap Refresh"));
            // Select all marks all 3 jobs, and tapping budget afterwards clears that one, giving 2
            // / 3.
            Assert.Contains("3 / 3", Device.After(run, "tap Select all"));
            Assert.Contains("2 / 3", Device.After(run, "tap budget"));
        }

        [Fact]
        public void DeletedJobsLeaveTheQueueAndADeleteThatFailsShowsWhy()
        {
            var user = NewUser();
            var jobs = new[] { "one", "two", "three", "four" }.ToDictionary(n => n, n => Submit(user, n + ".txt"));
            // Trace: one and two are selected and deleted, and three is removed by swiping. four
            // is then selected, but the PC cancels it before Delete, so that delete fails with a
            // message.
            var run = Run(new Device(), () => Cancel(user, jobs["four"]),
                Registered(user, "tap Document list", "tap one", "tap two", "tap Delete", "swipe three", "tap four", "!the PC cancels four.txt", "tap Delete"));

            var left = Device.After(run, "swipe three");
            Assert.Contains("four.txt", left);
            Assert.DoesNotContain("one.txt", left);
            Assert.DoesNotContain("three.txt", left);
            Assert.Contains("The document is no longer waiting.", Device.After(run, "tap Delete"));
            // Every job removed on the device ends in the Canceled IPP job-state in the queue.
            Assert.All(new[] { "one", "two", "three" }, n => Assert.Equal((int)IppJobState.Canceled, State(user, jobs[n])));
        }

        [Fact]
        public void AccountsShowTheirBalancesAndAPickedAccountBecomesActiveOrTakesTheSelectedJobs()
        {
            var user = NewUser();
            Submit(user, "flyer.txt");
            Submit(user, "poster.txt");
            var other = OtherDevice(user);
            // Trace: poster is moved to Marketing through Account, and back returns to the main
            // page with Marketing active. Another device then makes Personal active. pull reloads
            // the accounts, and tapping Marketing makes it active again.
            var run = Run(new Device(), () => Activate(other, "Personal"), Registered(user,
                "tap Document list", "tap poster", "tap Account", "tap Marketing | 250", "back",
                "tap Marketing", "!another device makes Personal active", "pull", "tap Marketing |"));

            var list = Device.After(run, "tap Marketing | 250");
            Assert.Contains("- [poster.txt | Marketing", list);
            Assert.Contains("- [flyer.txt | Personal", list);
            Assert.Contains("[Marketing]", Device.After(run, "back"));
            var accounts = Device.After(run, "pull");
            Assert.Contains("- [Personal | 5 (orange) / 5]\n  - [Marketing | 250 (orange) / 250]", accounts);
            Assert.Contains("[Marketing]", Device.After(run, "tap Marketing |"));
            // The other device's accounts response shows Marketing as active, so the last tap
            // overrode the change that device made.
            Assert.Equal("Marketing", (string)Accounts(other)["activeAccount"]["accountName"]);
        }

        [Fact]
        public void HelpOpensTheAndroidHelpAndTheSettingsDialogKeepsTheAdministratorChoice()
        {
            var device = new Device();
            var help = device.Run(Registered(NewUser(), "tap Help", "tap OK"));
            Assert.Contains("==== Print from your phone ====", Device.After(help, "tap Help"));
            Assert.Contains("==== MainPage ====", Device.After(help, "tap OK"));

            var settings = device.Run("tap Close", "tap Settings", "tap Error messages", "tap OK");
            // The first time the dialog opens, the Error messages box is unchecked.
            Assert.Contains("[device dialog] Settings | Administrator mode | [ ] Error messages", Device.After(settings, "tap Settings"));
            Assert.DoesNotContain("---- Settings ----", Device.After(settings, "tap OK"));

            // Back leaves the dialog without changing the choice.
            var kept = device.Run("tap Close", "tap Settings", "tap Error messages", "back", "tap Settings");
            // The earlier OK saved the checked box. The second tap, left with back, did not clear
            // it.
            Assert.Contains("[(x) Error messages", Device.After(kept, "tap Settings"));
        }

        /// <summary>
        /// Eight hex characters of a new Guid give each test its own user and its own jobs in the
        /// shared queue.
        /// </summary>
        private static string NewUser() => "carol." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";

        /// <summary>
        /// A fresh install registered for the user with a version-4 code, its first notice closed.
        /// </summary>
        private static string[] Registered(string user, params string[] commands) =>
            new[] { "tap Continue", "tap Scan code", "scan " + Device.NewCodes(user)["version4"], "wait 2", "tap Close" }.Concat(commands).ToArray();

        /// <summary>
        /// Runs the app as Device.Run does; at a line "!..." the test does what happens elsewhere
        /// meanwhile, once the screen before it is shown.
        /// </summary>
        private static string Run(Device device, Action meanwhile, params string[] commands)
        {
            // The same Screens object is both the app's output and the signal Commands waits on.
            var screens = new Screens();
            // Commands stands in for the StringReader that Device.Run uses. Any exit code other
            // than 0 fails the test with every screen shown as the message.
            var code = Program.Run(device.Data, new Commands(commands, screens, meanwhile), screens);
            Assert.True(code == 0, screens.ToString());
            return screens.ToString();
        }

        /// <summary>
        /// A PC's print client sends a text document to the queue in the user's name; returns the job id.
        /// </summary>
        private static int Submit(string user, string name)
        {
            // Print-Job carries a job name and the text/plain format. Ipp attaches one line of
            // text as the document, and the queue's job-id is returned.
            var response = Ipp(IppOperation.PrintJob, user, new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.NameWithoutLanguage, "job-name", name),
                new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.MimeMediaType, "document-format", "text/plain"));
            return Attribute<Integer>(response, "job-id").Value;
        }

        private static void Cancel(string user, int job) => Ipp(IppOperation.CancelJob, user, JobId(job));

        /// <summary>
        /// job-state is read as its IPP integer value and compared with IppJobState cast to int.
        /// </summary>
        private static int State(string user, int job) => Attribute<Integer>(Ipp(IppOperation.GetJobAttributes, user, JobId(job)), "job-state").Value;

        /// <summary>
        /// The printer a released job went to, as the queue says.
        /// </summary>
        private static string ReleasedAt(string user, int job) => Attribute<Text>(Ipp(IppOperation.GetJobAttributes, user, JobId(job)), "output-device-assigned")?.Value;

        /// <summary>
        /// Another device of the user at the mobile data service, with the token a version-1 code carries.
        /// </summary>
        private static HttpClient OtherDevice(string user)
        {
            // BaseAddress ends with "/" so relative paths such as "accounts" resolve under the
            // service path rather than replacing its last segment.
            var http = new HttpClient { BaseAddress = new Uri(Device.Server + "/SecurePullPrintMobileDataService/") };
            // The version-1 code's second pipe-separated field is its token, used here as a bearer
            // token.
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", ((string)Device.NewCodes(user)["version1"]).Split('|')[1]);
            return http;
        }

        private static JsonNode Accounts(HttpClient device) => JsonNode.Parse(device.GetStringAsync("accounts").Result);

        private static void Activate(HttpClient device, string account)
        {
            // First throws when no account has that name.
            var id = Accounts(device)["accounts"].AsArray().First(a => (string)a["accountName"] == account)["id"];
            device.PostAsync("accounts/active", JsonContent.Create(new { accountId = (string)id })).Result.EnsureSuccessStatusCode();
        }

        private static IppAttribute JobId(int job) => new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.Integer, "job-id", job);

        /// <summary>
        /// Returns null when the attribute is missing or its first value is not a T. ReleasedAt
        /// guards against that with ?., but Submit and State do not.
        /// </summary>
        private static T Attribute<T>(IppResponseMessage response, string name) where T : class =>
            response.Attributes.FirstOrDefault(a => a.Name == name)?.Values.FirstOrDefault() as T;

        private static IppResponseMessage Ipp(IppOperation operation, string user, params IppAttribute[] attributes)
        {
            // Each request is an IPP 2.0 request with printer-uri and requesting-user-name,
            // followed by the given attributes in order.
            var request = IppRequestMessage.Create(CompatibilityVersion.CompatibilityVersion20, operation)
                .WithPrinterUri(new PrinterUri(new Uri(Queue)))
                .WithRequestingUserName(new RequestingUserName(user));
            foreach (var attribute in attributes) request.WithAttribute(attribute);
            // Only Print-Job carries a document body.
            if (operation == IppOperation.PrintJob) request.Data = new MemoryStream(Encoding.UTF8.GetBytes("A page of text.\n"));
            using var http = new HttpClient();
            var response = new IppClient(http, NullLogger<IppClient>.Instance).PostAsync(new Uri(Queue), request).Result;
            // Any status that is not a success fails the test and names the operation.
            Assert.True(response.IsSuccessStatusCode, operation + " failed");
            return response;
        }

        /// <summary>
        /// The device's output; it tells when a screen has been shown.
        /// </summary>
        private sealed class Screens : StringWriter
        {
            /// <summary>
            /// The count starts at zero and rises by one for each screen header written, so a
            /// screen shown before it is awaited is not lost.
            /// </summary>
            public SemaphoreSlim Shown { get; } = new SemaphoreSlim(0);

            public override void Write(string value)
            {
                base.Write(value);
                // A header counts only if a single Write call begins with "==== ".
                if (value != null && value.StartsWith("==== ")) Shown.Release();
            }
        }

        /// <summary>
        /// The user's commands, each typed once the screen before it is shown.
        /// </summary>
        private sealed class Commands : TextReader
        {
            private readonly Queue<string> _lines;
            private readonly Screens _screens;
            private readonly Action _meanwhile;

            public Commands(IEnumerable<string> lines, Screens screens, Action meanwhile)
            {
                _lines = new Queue<string>(lines);
                _screens = screens;
                _meanwhile = meanwhile;
            }

            public override string ReadLine()
            {
                // Waits up to two minutes for the next screen. On timeout Wait returns false,
                // which is ignored, and a line is handed out anyway.
                _screens.Shown.Wait(TimeSpan.FromMinutes(2));
                // "!" lines are never typed. Each one runs meanwhile once, after the screen for
                // the previous command has been shown.
                while (_lines.Count > 0 && _lines.Peek().StartsWith("!"))
                {
                    _lines.Dequeue();
                    _meanwhile();
                }

                // null marks the end of input, as TextReader does, once every command has been
                // used.
                return _lines.Count > 0 ? _lines.Dequeue() : null;
            }
        }
    }
}
