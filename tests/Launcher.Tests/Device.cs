using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Launcher.Tests
{
    /// <summary>
    /// Runs the app from MainApplication in the launcher with typed commands, on its own data folder.
    /// The cloud jobs need the cloud stand-in up (stubs/Cloud/start.sh --background, as .ci/run does).
    /// </summary>
    public sealed class Device
    {
        public const string Server = "https://api.insights.partner.example";

        public string Data { get; } = Directory.CreateTempSubdirectory("launcher-").FullName;

        /// <summary>
        /// Starts the app, types the commands, quits; returns the screens the device showed, each
        /// command's screen after its "> command" line.
        /// </summary>
        public string Run(params string[] commands)
        {
            var output = new StringWriter();
            try
            {
                Assert.Equal(0, Program.Run(Data, new StringReader(string.Join("\n", commands) + "\n"), output));
            }
            catch (System.Exception ex)
            {
                throw new Xunit.Sdk.XunitException(output + "\n" + ex);
            }

            return output.ToString();
        }

        /// <summary>
        /// The last screen shown after the given command.
        /// </summary>
        public static string After(string run, string command)
        {
            var at = run.LastIndexOf("> " + command);
            Assert.True(at >= 0, "no command '" + command + "' in:\n" + run);
            var next = run.IndexOf("\n> ", at + 2);
            return next < 0 ? run.Substring(at) : run.Substring(at, next - at);
        }

        public static JsonObject NewCodes(string email = "alice@example.com")
        {
            using var http = new HttpClient();
            var answer = http.PostAsync(Server + "/registration-codes?email=" + email, null).Result;
            return JsonNode.Parse(answer.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result)!.AsObject();
        }
    }
}
