// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerView, which no registry serves. There is no
// camera here: the host stand-in hands over the text the camera read through
// DeliverScannedText, and every scanner that is scanning and analysing raises OnScanResult with
// a ZXing.Net Result, as the real view does for a decoded frame.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Maui.Controls;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        private static readonly List<WeakReference<ZXingScannerView>> Scanners = new List<WeakReference<ZXingScannerView>>();

        public static readonly BindableProperty OptionsProperty =
            BindableProperty.Create(nameof(Options), typeof(MobileBarcodeScanningOptions), typeof(ZXingScannerView),
                defaultValueCreator: _ => new MobileBarcodeScanningOptions());

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        public event ScanResultDelegate OnScanResult;

        public ZXingScannerView()
        {
            lock (Scanners)
            {
                Scanners.RemoveAll(r => !r.TryGetTarget(out _));
                Scanners.Add(new WeakReference<ZXingScannerView>(this));
            }
        }

        public MobileBarcodeScanningOptions Options
        {
            get => (MobileBarcodeScanningOptions)GetValue(OptionsProperty);
            set => SetValue(OptionsProperty, value);
        }

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        /// <summary>
        /// Hands a code read by the camera to the scanners that are scanning and analysing.
        /// Returns whether any scanner took it.
        /// </summary>
        public static bool DeliverScannedText(string text)
        {
            var receivers = new List<ZXingScannerView>();
            lock (Scanners)
            {
                foreach (var reference in Scanners)
                {
                    if (reference.TryGetTarget(out var scanner) && scanner.IsScanning && scanner.IsAnalyzing)
                    {
                        receivers.Add(scanner);
                    }
                }
            }

            var result = new Result(text, Encoding.UTF8.GetBytes(text), null, BarcodeFormat.QR_CODE);
            var taken = false;
            foreach (var scanner in receivers)
            {
                var handler = scanner.OnScanResult;
                if (handler != null)
                {
                    handler(result);
                    taken = true;
                }
            }

            return taken;
        }
    }
}
