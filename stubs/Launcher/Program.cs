// Stands in for the Android host: it does what Android does to start the app (creates
// MainApplication, which builds the MAUI app, starts MainActivity and creates the app's window) and
// plays the device: the screen after each command, touch and typing from standard input, the camera
// (a typed code is what the scanner reads), and sleep/resume.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using IXVEVO.Droid;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using ZXing.Net.Mobile.Forms;

namespace Launcher
{
    public static class Program
    {
        public const string Help = "commands: tap <text> | swipe <row> | pull | type <entry> = <text> | pick <picker> = <item> | scan <code> | back | sleep | resume | wait [seconds] | network off|on | print <file> | cancel print | push <title>|<text> | push token | open notification | screen | quit";

        public static int Main(string[] args)
        {
            var data = args.SkipWhile(a => a != "--data").Skip(1).FirstOrDefault()
                ?? Environment.GetEnvironmentVariable("LAUNCHER_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ixvevo-droid");
            // On Android the app's console output (its console logger) goes to logcat: here, to standard
            // error; the screens and the device's lines keep standard output.
            var screen = Console.Out;
            Console.SetOut(Console.Error);
            return Run(data, Console.In, screen);
        }

        public static int Run(string dataDirectory, TextReader input, TextWriter output)
        {
            if (Environment.GetEnvironmentVariable("LAUNCHER_TRACE") != null) AppDomain.CurrentDomain.FirstChanceException += (_, e) => output.WriteLine("[trace] " + e.Exception.GetType().Name + ": " + e.Exception.Message);
            var loop = new MainThread { Print = output.WriteLine };
            loop.Attach();
            DispatcherProvider.SetCurrent(loop);
            var platform = new PlatformServices(dataDirectory, typeof(MainApplication).Assembly) { Print = output.WriteLine };
            platform.Install();
            Android.Host.Stubs.DeviceScreen.Print = output.WriteLine;
            typeof(Microsoft.Maui.ApplicationModel.MainThread)
                .GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)!
                .Invoke(null, new object[] { (Func<bool>)(() => !loop.IsDispatchRequired), (Action<Action>)(a => loop.Dispatch(a)) });
            DependencyService.RegisterSingleton<IFontNamedSizeService>(new FontSizes());
            var screen = new Screen();

            // Android creates the application, which builds the MAUI app.
            var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            try
            {
                application.OnCreate();
            }
            catch (Exception ex)
            {
                output.WriteLine("[device] the app could not start: CreateMauiApp failed (" + ex.Message + ")");
                return 1;
            }

            var context = new MauiContext(new DeviceServices(application.Services, screen));

            // Android starts the launcher activity with its launch intent, which creates the app's window.
            var activity = new MainActivity { Intent = new Intent(application, typeof(MainActivity)) };
            Instrumentation.CallActivityOnCreate(activity, null);
            var window = (Window)application.Application.CreateWindow(new ActivationState(context));
            screen.Window = window;
            window.DescendantAdded += (_, e) => Attach(e.Element, context);
            Attach(window, context);
            foreach (var element in ((IElementController)window).Descendants()) Attach(element, context);
            ((IWindow)window).Created();
            ((IWindow)window).Activated();
            ((IWindow)window).Resumed();
            Instrumentation.CallActivityOnResume(activity);

            // The browser's redirect to the app's callback address starts the app's callback
            // activity with that address, as Android does; then the app's activity is back on top.
            platform.DeliverCallback = uri =>
            {
                var callback = new Evritro.Mobile.SppMobile.Droid.Common.WebAuthenticationCallbackActivity { Intent = new Android.Content.Intent().SetData(Android.Net.Uri.Parse(uri.ToString())) };
                Instrumentation.CallActivityOnCreate(callback, null);
                Instrumentation.CallActivityOnDestroy(callback);
                Instrumentation.CallActivityOnResume(activity);
            };

            using var commands = new BlockingCommands(input);
            while (true)
            {
                loop.RunUntilQuiet(TimeSpan.FromMilliseconds(800), TimeSpan.FromSeconds(30));
                if (screen.LayOut()) loop.RunUntilQuiet(TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(30));
                output.Write(screen.Render());
                output.Flush();
                var line = activity.IsFinishing ? null : commands.Next();
                if (line == null || line.Trim() == "quit")
                {
                    // The user closes the app: its activity goes away.
                    Instrumentation.CallActivityOnPause(activity);
                    ((IWindow)window).Stopped();
                    if (!activity.IsFinishing) activity.Finish();
                    Instrumentation.CallActivityOnDestroy(activity);
                    loop.RunUntilQuiet(TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(5));
                    // Then its process ends, and its message subscribers with it (the messenger is
                    // process-wide, and a test process runs the app more than once).
                    CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Reset();
                    return 0;
                }

                output.WriteLine("> " + line);
                loop.Dispatch(() => Execute(line.Trim(), screen, window, activity, loop, output));
            }
        }

        private static void Execute(string line, Screen screen, Window window, Activity activity, MainThread loop, TextWriter output)
        {
            var verb = line.Split(' ', 2)[0].ToLowerInvariant();
            var rest = line.Length > verb.Length ? line.Substring(verb.Length).Trim() : "";
            var (left, right) = rest.Contains('=') ? (rest.Split('=', 2)[0].Trim(), rest.Split('=', 2)[1].Trim()) : (rest, "");
            var done = verb switch
            {
                "tap" => screen.Tap(rest),
                "swipe" => screen.Swipe(rest),
                "pull" => screen.Pull(),
                "type" => screen.Type(left, right),
                "pick" => screen.Pick(left, right),
                "scan" => ZXingScannerView.DeliverScannedText(rest),
                "back" => screen.CloseDialog() || Back(window, activity),
                "sleep" => Lifecycle(window, activity, false),
                "resume" => Lifecycle(window, activity, true),
                "wait" => Wait(loop, rest),
                "network" => Network(rest),
                "print" => PrintFramework.Print(rest, output),
                "cancel" => rest == "print" && PrintFramework.Cancel(output),
                "push" => Push(rest, output),
                "open" => rest == "notification" && OpenNotification(),
                "screen" => true,
                _ => false,
            };
            if (!done) output.WriteLine("[device] nothing to do for '" + line + "'. " + Help);
        }

        private static bool Back(Window window, Activity activity)
        {
            // MAUI's activity hands the back key to the window; when no page takes it, the activity finishes.
            if (!((IWindow)window).BackButtonClicked())
            {
                activity.OnBackPressed();
            }

            return true;
        }

        private static bool Lifecycle(Window window, Activity activity, bool resume)
        {
            if (resume)
            {
                Instrumentation.CallActivityOnResume(activity);
                ((IWindow)window).Resumed();
            }
            else
            {
                Instrumentation.CallActivityOnPause(activity);
                ((IWindow)window).Stopped();
            }

            return true;
        }

        /// <summary>
        /// Airplane mode off or on: the device reports no connection while it is on.
        /// </summary>
        private static bool Network(string state)
        {
            if (state != "on" && state != "off") return false;
            ((PlatformServices)Microsoft.Maui.Networking.Connectivity.Current).NetworkOn = state == "on";
            return true;
        }

        /// <summary>
        /// The push service hands the app's messaging service a message ("title | text", with a new
        /// NotificationId in its data) or a new token ("token"), as Firebase does.
        /// </summary>
        private static bool Push(string message, TextWriter output)
        {
            var service = new IXVEVO.Droid.Platforms.Android.NotificationService();
            service.OnCreate();
            var id = Guid.NewGuid().ToString("N");
            output.WriteLine((message == "token" ? "[push] new token " : "[push] message ") + id);
            if (message == "token")
            {
                service.OnNewToken(id);
                return true;
            }

            var parts = message.Split('|', 2);
            var data = new System.Collections.Generic.Dictionary<string, string> { ["title"] = parts[0].Trim(), ["body"] = parts.Length > 1 ? parts[1].Trim() : "", ["NotificationId"] = id };
            service.OnMessageReceived(new Firebase.Messaging.RemoteMessage(data));
            return true;
        }

        /// <summary>
        /// The user opens the newest notification: the system sends its content intent.
        /// </summary>
        private static bool OpenNotification()
        {
            var notification = Android.Host.Stubs.DeviceScreen.Items.LastOrDefault(i => i.Kind == "notification")?.Source as Notification;
            notification?.ContentIntent?.Send();
            return notification != null;
        }

        private static bool Wait(MainThread loop, string seconds)
        {
            loop.NotBefore = DateTime.UtcNow.AddSeconds(double.TryParse(seconds, out var s) ? s : 3);
            return true;
        }

        private static void Attach(Element element, IMauiContext context)
        {
            if ((element is Page || element is Window) && element.Handler == null)
            {
                element.Handler = new HostHandler(context);
            }
        }

        /// <summary>
        /// Reads the commands on their own thread, so the app's work goes on while the user thinks.
        /// </summary>
        private sealed class BlockingCommands : IDisposable
        {
            private readonly System.Collections.Concurrent.BlockingCollection<string> _lines = new System.Collections.Concurrent.BlockingCollection<string>();

            public BlockingCommands(TextReader input)
            {
                new Thread(() =>
                {
                    string line;
                    while ((line = input.ReadLine()) != null) _lines.Add(line);
                    _lines.CompleteAdding();
                }) { IsBackground = true }.Start();
            }

            public string Next() => _lines.TryTake(out var line, Timeout.Infinite) ? line : null;

            public void Dispose() => _lines.Dispose();
        }

        /// <summary>
        /// The app's services, plus the dialogs that the Android platform shows for MAUI's alerts.
        /// </summary>
        private sealed class DeviceServices : IServiceProvider, IKeyedServiceProvider
        {
            private readonly IServiceProvider _app;
            private readonly Screen _screen;

            public DeviceServices(IServiceProvider app, Screen screen)
            {
                _app = app;
                _screen = screen;
            }

            public object GetService(Type serviceType) => _app.GetService(serviceType);

            public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
            {
                "Microsoft.Maui.Controls.DisplayAlert" => (Func<Page, AlertArguments, Task<bool>>)_screen.ShowAlert,
                "Microsoft.Maui.Controls.DisplayActionSheet" => (Func<Page, ActionSheetArguments, Task<string>>)_screen.ShowActionSheet,
                "Microsoft.Maui.Controls.DisplayPrompt" => (Func<Page, PromptArguments, Task<string>>)_screen.ShowPrompt,
                _ => (_app as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
            };

            public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
                GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException("No service for " + serviceType);
        }

        /// <summary>
        /// The named font sizes of Android.
        /// </summary>
        private sealed class FontSizes : IFontNamedSizeService
        {
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 14,
                NamedSize.Medium => 17,
                NamedSize.Large => 22,
                NamedSize.Body => 16,
                NamedSize.Title => 24,
                NamedSize.Subtitle => 16,
                NamedSize.Caption => 12,
                _ => 14,
            };
        }
    }
}
