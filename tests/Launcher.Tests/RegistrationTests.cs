/*
 * Drives the launcher app end to end through Device runs and checks each run's transcript for
 * screen headings and messages. It covers registration by version 4 and version 1 QR codes and by
 * e-mail sign-in, the main screen's job count, the offline message, log out and the customer
 * theme. Most tests send a fixed list of commands through Device.Run and pick out the screen after
 * one command with Device.After. The job-count test uses Typed instead, so that a PC submission
 * can happen between two commands. Helpers also read the device's secure-storage.json, query the
 * server's job list with a bearer token and run the Cloud.Stub program to submit print jobs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Maui.Graphics;

namespace Launcher.Tests
{
    /// <summary>
    /// Registration (QR code v1 and v4, e-mail sign-in), the main screen, log out and the customer
    /// theme, for bob@example.com at the cloud stand-in.
    /// </summary>
    public class RegistrationTests
    {
        private const string Bob = "bob@example.com";

        /// <summary>
        /// Each NewCodes call asks for fresh codes for the address, so every test that scans gets
        /// its own version 4 code rather than one that an earlier test has already used.
        /// </summary>
        private static string ScanV4(string email = Bob) => "scan " + Device.NewCodes(email)["version4"];

        [Fact]
        public void AVersion4CodeRegistersWithTheServerAndOpensTheMainScreen()
        {
            var run = new Device().Run("tap Continue", "tap Scan code", ScanV4(), "wait 2");
            var main = Device.After(run, "wait 2");
            Assert.Contains("==== MainPage ====", main);
            // The customer settings (billing accounts) and printers (mobile print) came with it.
            Assert.Contains("[Personal]", main);
            Assert.Contains("Print from your phone", main);
        }

        [Fact]
        public void AVersion1CodeShowsThePinAndOkOpensTheMainScreen()
        {
            // The final "tap OK" is only reached after the PIN screen, so the same run checks both
            // the PIN confirmation and the step to the main screen.
            var run = new Device().Run("tap Continue", "tap Scan code", "scan " + Device.NewCodes(Bob)["version1"], "tap OK");
            var pin = Device.After(run, "scan");
            Assert.Contains("==== UnregisteredPage ====", pin);
            Assert.Contains("Check that the PIN below matches the PIN on your computer", pin);
            // The PIN must be exactly four digits on its own indented line, directly above the
            // [OK] button line.
            Assert.Matches(@"\n  \d{4}\n  \[OK\]", pin);
            Assert.Contains("==== MainPage ====", Device.After(run, "tap OK"));
        }

        [Fact]
        public void ABadOrEmptyCodeShowsTheErrorAndStaysUnregistered()
        {
            // "scan " with nothing after it sends an empty code, which must give the same error as
            // a malformed one.
            var run = new Device().Run("tap Continue", "tap Scan code", "scan not-a-code", "tap Try again", "scan ");
            foreach (var screen in new[] { Device.After(run, "scan not-a-code"), Device.After(run, "scan") })
            {
                Assert.Contains("==== UnregisteredPage ====", screen);
                Assert.Contains("The scanned code is not a valid registration code.", screen);
            }
        }

        [Fact]
        public void AVersion4CodeWorksOnce()
        {
            // The same scan text goes to two separate devices: the first registers, and the second
            // must be refused because the code has already been used.
            var scan = ScanV4();
            new Device().Run("tap Continue", "tap Scan code", scan);
            var second = Device.After(new Device().Run("tap Continue", "tap Scan code", scan), "scan");
            Assert.Contains("==== UnregisteredPage ====", second);
            Assert.Contains("The device could not be registered.", second);
        }

        [Fact]
        public void SigningInWithAnEmailAddressRegistersAndOpensTheMainScreen()
        {
            // The returned codes are discarded; the call is needed only so that the server has an
            // account for this address before the e-mail sign-in.
            Device.NewCodes(Bob); // the customer has the user
            var run = new Device().Run("tap Continue", "type Email Address = " + Bob, "pick Select Region = Worldwide", "tap Sign in");
            var signIn = Device.After(run, "tap Sign in");
            Assert.Contains("[browser] opens sppmobile://localhost/signin-oidc?code=", signIn);
            Assert.Contains("==== MainPage ====", signIn);
        }

        [Fact]
        public void SigningInWithAnUnknownEmailAddressShowsTheSignInError()
        {
            var run = new Device().Run("tap Continue", "type Email Address = nobody@example.com", "pick Select Region = Worldwide", "tap Sign in");
            var signIn = Device.After(run, "tap Sign in");
            Assert.Contains("[browser] shows Sign-in failed: there is no account for nobody@example.com.", signIn);
            Assert.Contains("==== UnregisteredPage ====", signIn);
        }

        [Fact]
        public void TheMainScreenCountsTheWaitingJobsOnOpenAndOnResume()
        {
            var device = new Device();
            // Typed is needed here because the PcSendsTwoJobs action must run while the app is
            // asleep, after the screen for "sleep" is shown and before "resume" is typed. A
            // separate address keeps these job counts apart from other tests.
            var run = Typed(device, "tap Continue", "tap Scan code", ScanV4("bob2@example.com"), "wait 2", "tap Close", "sleep", PcSendsTwoJobs("bob2@example.com"), "resume", "wait 1");
            var opened = Jobs(Device.After(run, "wait 2"));
            var resumed = Device.After(run, "wait 1");
            Assert.Equal(opened + 2, Jobs(resumed));
            Assert.Contains("You have documents waiting.", resumed);

            // Called directly this time, with no app running, so the next plain run has to pick up
            // all four jobs, for example 0 on opening and 4 afterwards.
            PcSendsTwoJobs("bob2@example.com")();
            Assert.Equal(opened + 4, Jobs(device.Run("wait 1")));
        }

        [Fact]
        public void WithoutAConnectionTheMainScreenSaysSo()
        {
            var run = new Device().Run("tap Continue", "tap Scan code", ScanV4(), "wait 2", "tap Close", "network off", "resume");
            Assert.Contains("No internet connection.", Device.After(run, "resume"));
        }

        [Fact]
        public void LoggingOutRevokesTheTokenAndClearsTheDevice_CancelKeepsIt()
        {
            var device = new Device();
            var run = device.Run("tap Continue", "tap Scan code", ScanV4(), "wait 2", "tap Close", "tap Log out", "tap No");
            Assert.Contains("---- Log out ----", Device.After(run, "tap Log out"));
            Assert.Contains("==== MainPage ====", Device.After(run, "tap No"));
            // The token is read after "tap No" to show that cancelling left it both stored and
            // accepted by the server.
            var token = Stored(device, "access_token");
            Assert.Equal(HttpStatusCode.OK, JobsAnswer(token));

            // The device is already registered, so this second run starts from the main screen,
            // which is why it can go straight to Log out.
            run = device.Run("wait 2", "tap Close", "tap Log out", "tap Yes");
            Assert.Contains("==== UnregisteredPage ====", Device.After(run, "tap Yes"));
            // Log out must revoke the token on the server and not just delete it locally, so the
            // same token now gets Unauthorized.
            Assert.Equal(HttpStatusCode.Unauthorized, JobsAnswer(token));
            Assert.Null(Stored(device, "access_token"));
        }

        [Fact]
        public void TheCustomerThemeIsAppliedAfterRegistrationAndAtStart()
        {
            // The stand-in's customer theme (stubs/Cloud/appsettings.json) has MainAppColor #2E7D32.
            var device = new Device();
            device.Run("tap Continue", "tap Scan code", ScanV4());
            Assert.Equal(Color.FromArgb("#2E7D32"), MainAppColor());
            // A run with no commands restarts the app, so the colour has to come back from what
            // registration stored.
            device.Run();
            Assert.Equal(Color.FromArgb("#2E7D32"), MainAppColor());
        }

        /// <summary>
        /// Returns null when the resource is missing, so the assertion fails with a mismatch rather
        /// than an exception.
        /// </summary>
        private static object MainAppColor() =>
            Microsoft.Maui.Controls.Application.Current!.Resources.TryGetValue("MainAppColor", out var value) ? value : null;

        /// <summary>
        /// Reads the count from an indented number followed by "Document" or "Documents", for
        /// example "\n  3\n  Documents\n" gives 3. It throws if the screen has no such block.
        /// </summary>
        private static int Jobs(string screen) => int.Parse(Regex.Match(screen, @"\n  (\d+)\n  Documents?\n").Groups[1].Value);

        /// <summary>
        /// Returns null when the key is missing from the device's storage file, which the log-out
        /// test relies on.
        /// </summary>
        private static string Stored(Device device, string key) =>
            JsonNode.Parse(File.ReadAllText(Path.Combine(device.Data, "secure-storage.json")))![key]?.ToString();

        /// <summary>
        /// What the stand-in answers a job-list request made with the token.
        /// </summary>
        private static HttpStatusCode JobsAnswer(string accessToken)
        {
            using var http = new HttpClient();
            http.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);
            // Blocks on the request, and only the status code matters, not the body.
            return http.GetAsync(Device.Server + "/SecurePullPrintMobileDataService/jobs").Result.StatusCode;
        }

        /// <summary>
        /// A PC sends two documents to the cloud print queue for the user.
        /// </summary>
        private static Action PcSendsTwoJobs(string user) => () =>
        {
            // Walks up from the test binaries until it finds the folder holding the solution file,
            // so that the Cloud.Stub build output can be found by a relative path.
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Evritro.sln"))) root = Path.GetDirectoryName(root.TrimEnd('/'))!;
            var document = Path.Combine(Path.GetTempPath(), "bob-report.txt");
            File.WriteAllText(document, "Quarterly report\n");
            for (var i = 0; i < 2; i++)
            {
                // Each submission is a separate process that must exit with 0, so a failed submit
                // stops the test here instead of showing up later as a wrong count.
                using var pc = Process.Start("dotnet", new[] { Path.Combine(root, "stubs/Cloud/bin/Debug/net10.0/Cloud.Stub.dll"), "--submit", document, user })!;
                pc.WaitForExit();
                Assert.Equal(0, pc.ExitCode);
            }
        };

        /// <summary>
        /// Runs the app typing one command at a time, each once the screen after the previous one
        /// is shown; an action among the commands is done at that point (as a PC would).
        /// </summary>
        private static string Typed(Device device, params object[] steps)
        {
            var text = new StringWriter();
            var output = TextWriter.Synchronized(text);
            // The app writes from its own threads while Typist polls the text, so the output is
            // synchronized and the poll reads it while holding a lock on that writer. The app must
            // end with exit code 0.
            Assert.Equal(0, Program.Run(device.Data, new Typist(steps, () => { lock (output) return text.ToString(); }), output));
            return text.ToString();
        }

        private sealed class Typist : TextReader
        {
            private readonly Queue<object> _steps;
            private readonly Func<string> _shown;
            /// <summary>
            /// Counts the commands handed out so far; actions are not counted.
            /// </summary>
            private int _typed;

            public Typist(IEnumerable<object> steps, Func<string> shown)
            {
                _steps = new Queue<object>(steps);
                _shown = shown;
            }

            public override string ReadLine()
            {
                // Each call waits at most two minutes. After that, or once the steps run out, it
                // returns null, which ends the input.
                var until = DateTime.UtcNow.AddMinutes(2);
                while (_steps.Count > 0 && DateTime.UtcNow < until)
                {
                    // A command is handed out only when there are more "==== " headings than
                    // commands typed. For example, with one command typed it waits for a second
                    // heading.
                    if (Regex.Matches(_shown(), "^==== ", RegexOptions.Multiline).Count <= _typed)
                    {
                        Thread.Sleep(100);
                        continue;
                    }

                    var step = _steps.Dequeue();
                    if (step is Action act)
                    {
                        act();
                        // After an action the loop checks again and moves straight on to the next
                        // step, because the heading count has not changed.
                        continue;
                    }

                    _typed++;
                    return (string)step;
                }

                return null;
            }
        }
    }
}
