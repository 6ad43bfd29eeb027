/*
 * Drives a modal QR scanning page for documents. A read code is sent in a BarcodeScannedMessage
 * together with the current ReleaseAll choice, and then the modal is popped. BackCommand reuses
 * the same path with null, which closes the page without sending anything. IsScanning gates both
 * paths, so only the first scan or Back press acts. An application state subscription, held from
 * OnAppearing until Cleanup, closes the page when the app goes to sleep.
 */
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Messages;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    [ViewModel]
    public class ScanViewModel : ViewModelBase
    {
        private readonly IMessengerService _messenger;
        private readonly INavigator _navigator;
        private readonly IVibration _vibrator;
        private readonly ILogger _logger;

        /// <summary>
        /// One-shot gate: Start and OnAppearing set it; the first DoneScanning call, the sleep
        /// handler and Cleanup clear it.
        /// </summary>
        bool isScanning;
        public bool IsScanning { get => isScanning; set { if (isScanning == value) return; isScanning = value; OnPropertyChanged(); } }

        string instructions1;
        public string Instructions1
        {
            get => instructions1;
            set
            {
                // string.Equals(a, b) treats null and null as equal, so re-setting null raises no
                // change.
                if (string.Equals(instructions1, value))
                    return;

                instructions1 = value;
                OnPropertyChanged();
            }
        }

        string instructions2;
        public string Instructions2
        {
            get => instructions2;
            set
            {
                if (string.Equals(instructions2, value))
                    return;

                instructions2 = value;
                OnPropertyChanged();
            }
        }

        public ICommand DoneScanningCommand { get; }
        public ICommand BackCommand { get; }

        /// <summary>
        /// Fixed true, so unlike the activation-code scan this page reports its top menu as
        /// visible.
        /// </summary>
        public bool IsTopMenuVisible => true;

        public ScanViewModel(INavigator navigator, IMessengerService messenger, Microsoft.Extensions.Logging.ILogger<ScanViewModel> logger, IVibration vibrator, ILocalize stringService)
        {
            _logger = logger;
            _messenger = messenger;
            _navigator = navigator;
            _vibrator = vibrator;

            Title = stringService.GetString("Scan_TitleString");

            Instructions1 = stringService.GetString("Scan_YouHaveDocumentsString");
            Instructions2 = stringService.GetString("Scan_ScanQrCodeString");

            DoneScanningCommand = new Command<string>(async s => await DoneScanning(s));
            // Because Back goes through DoneScanning, it also vibrates, and it does nothing once a
            // scan has already closed the gate.
            BackCommand = new Command(async () => await DoneScanning(null)); // An empty scan essentially is a close command
        }

        private int jobCount;
        public int JobCount
        {
            get { return jobCount; }
            set
            {
                if (jobCount == value) return;
                jobCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read at the moment a code is sent, so changing it after the scan does not alter a
        /// message already delivered.
        /// </summary>
        private bool releaseAll;
        public bool ReleaseAll
        {
            get => releaseAll;
            set
            {
                if (releaseAll == value) return;
                releaseAll = value;
                OnPropertyChanged();
            }
        }

        public override void Start()
        {
            base.Start();
            IsScanning = true;
        }

        async Task DoneScanning(string scannedBarcode)
        {
            // Only the first call after the gate is re-armed gets past here; a later scan or Back
            // press simply falls through.
            if (IsScanning)
            {
                IsScanning = false;
                try
                {
                    _vibrator.Vibrate(TimeSpan.FromMilliseconds(100));

                    // A null barcode, as BackCommand passes, skips the message but still pops the
                    // modal.
                    if (scannedBarcode != null)
                    {
                        // Send ReleaseAll flag on single barcode scanned message
                        _messenger.Send(new BarcodeScannedMessage(this, scannedBarcode, ReleaseAll), BarcodeScannedMessage.MessageId);                            
                    }
                    // If the vibration, the send or the pop throws, the error is logged and
                    // IsScanning stays false, so no new code is taken until OnAppearing or Start
                    // runs again.
                    await _navigator.PopModalAsync();
                }
                catch (Exception e)
                {
                    _logger.LogError(e, e.Message);
                }

            }
        }

        async Task AppStateChanged(ApplicationStateChangedMessage message)
        {
            if (message.State != ApplicationState.Sleeping) return;

            // Clearing the gate first stops a scan that arrives during the pop from sending a
            // message.
            IsScanning = false;

            // IsScanning was just cleared, so this line always logs OFF.
            _logger.LogDebug($"On Application {message.State} - Scanning {(IsScanning ? "ON" : "OFF")}");

            try
            {
                await _navigator.PopModalAsync();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error attempting to gracefully close the scan view model.");
            }
        }


        public override void OnAppearing()
        {
            base.OnAppearing();

            _logger.LogDebug("On Appearing - Scanning ON");

            // Paired with the Unsubscribe in Cleanup; the sleep handler is only registered while
            // the page is visible.
            _messenger.Subscribe<ApplicationStateChangedMessage>(this, ApplicationStateChangedMessage.MessageId, async message => await AppStateChanged(message));

            IsScanning = true;
        }

        public override void OnDisappearing()
        {
            _logger.LogDebug("On Appearing - Scanning OFF");

            Cleanup();

            base.OnDisappearing();
        }

        /// <summary>
        /// Called from OnDisappearing as well; clearing the gate before unsubscribing stops a late
        /// scan callback from acting while the page leaves.
        /// </summary>
        public override void Cleanup()
        {
            IsScanning = false;
            _messenger.Unsubscribe<ApplicationStateChangedMessage>(this, ApplicationStateChangedMessage.MessageId);
            base.Cleanup();
        }
    }
}
