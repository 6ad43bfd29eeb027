// Stands in for Android's print framework on the device: when the user prints a file from another
// app, the system print dialog binds the app's print service (CupsService), runs a printer discovery
// session with it, lists the printers it finds with their capabilities, and the print spooler
// queues the job with the chosen printer and options; the service moves the job on, and a cancel
// request goes to the service too. The print service lives in the app's process, so a new app
// process binds it anew.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Host.Stubs;
using Android.OS;
using Android.Print;
using Android.PrintServices;
using IXVEVO.Droid.Platforms.Android;
using Microsoft.Maui;

namespace Launcher
{
    public static class PrintFramework
    {
        private static IPlatformApplication _process;
        private static PrintService _service;
        private static PrintJob _lastJob;

        /// <summary>
        /// Prints the file as the print dialog does with its defaults: the first printer the
        /// service lists, with that printer's default options, one copy.
        /// </summary>
        public static bool Print(string file, TextWriter output)
        {
            if (!File.Exists(file))
            {
                output.WriteLine("[print dialog] no such file: " + file);
                return true;
            }

            // A failure in the print service ends the print as Android's "print service crashed" does.
            PrintAsync(file, output).ContinueWith(t => output.WriteLine("[print dialog] the print service failed: " + t.Exception!.InnerException!.Message), TaskContinuationOptions.OnlyOnFaulted);
            return true;
        }

        /// <summary>
        /// The user cancels the last job in the print spooler's notification.
        /// </summary>
        public static bool Cancel(TextWriter output)
        {
            if (_lastJob == null || _process != IPlatformApplication.Current)
            {
                output.WriteLine("[print dialog] no print job to cancel");
                return true;
            }

            PrintSpooler.RequestCancelPrintJob(_service, _lastJob);
            return true;
        }

        private static async Task PrintAsync(string file, TextWriter output)
        {
            if (_process != IPlatformApplication.Current)
            {
                // The system binds the print service: Android creates it and calls OnCreate.
                _service = new CupsService();
                _service.OnCreate();
                _process = IPlatformApplication.Current;
                _lastJob = null;
            }

            var session = PrintSpooler.CreatePrinterDiscoverySession(_service);
            session.OnStartPrinterDiscovery(new List<PrinterId>());
            await Until(() => session.Printers.Count > 0, 5);
            foreach (var printer in session.Printers)
            {
                session.OnStartPrinterStateTracking(printer.Id);
                await Until(() => session.Printers.First(p => p.Id.Equals(printer.Id)).Capabilities != null, 10);
            }

            var printers = session.Printers;
            output.WriteLine("[print dialog] printers: " + (printers.Count == 0 ? "none" : string.Join("; ", printers.Select(Describe))));
            var chosen = printers.FirstOrDefault(p => p.Capabilities != null);
            foreach (var printer in printers)
            {
                session.OnStopPrinterStateTracking(printer.Id);
            }

            session.OnStopPrinterDiscovery();
            session.OnDestroy();
            if (chosen == null)
            {
                output.WriteLine("[print dialog] nothing printed: no printer to print to");
                return;
            }

            var capabilities = chosen.Capabilities;
            var attributes = new PrintAttributes.Builder()
                .SetMediaSize(capabilities.DefaultMediaSize)
                .SetColorMode((PrintColorMode)capabilities.DefaultColorMode)
                .SetDuplexMode(capabilities.DefaultDuplexMode)
                .SetMinMargins(capabilities.MinMargins)
                .Build();
            var name = Path.GetFileName(file);
            output.WriteLine($"[print dialog] prints {name} on {chosen.Name}: {capabilities.DefaultMediaSize?.GetLabel(null)}, {(PrintColorMode)capabilities.DefaultColorMode}, {capabilities.DefaultDuplexMode}, 1 copy");
            _lastJob = new PrintJob(
                new PrintJobInfo(name, chosen.Id, attributes, 1),
                new PrintDocument(new PrintDocumentInfo(name), new ParcelFileDescriptor(File.OpenRead(file))));
            PrintSpooler.QueuePrintJob(_service, _lastJob);
        }

        private static string Describe(PrinterInfo printer)
        {
            var capabilities = printer.Capabilities;
            if (capabilities == null)
            {
                return printer.Name + " (no capabilities)";
            }

            return $"{printer.Name} (media {string.Join(", ", capabilities.MediaSizes.Select(m => m.GetLabel(null)))}; "
                + $"color {(PrintColorMode)capabilities.ColorModes}; duplex {capabilities.DuplexModes}; "
                + $"resolutions {string.Join(", ", capabilities.Resolutions.Select(r => r.Label))})";
        }

        private static async Task Until(Func<bool> done, int seconds)
        {
            for (var waited = 0; !done() && waited < seconds * 10; waited++)
            {
                await Task.Delay(100);
            }
        }
    }
}
