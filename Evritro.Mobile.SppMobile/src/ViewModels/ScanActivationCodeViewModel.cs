/*
 * Drives a modal QR scanning page for device registration. When a code is read,
 * DoneScanningCommand vibrates, publishes the text as a RegistrationScannedMessage and pops the
 * modal. While the page is shown it subscribes to application state messages, so going to sleep
 * stops scanning and closes the modal. Cleanup, reached from OnDisappearing, removes that
 * subscription. IsScanning is a one-shot gate shared by the scan path and the sleep path.
 */
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Messages;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    [ViewModel]
    public class ScanActivationCodeViewModel : ViewModelBase
    {
        private readonly IMessengerService _messenger;
        private readonly INavigator _navigator;
        private readonly IVibration _vibrator;
        private readonly ILogger _logger;

        /// <summary>
        /// True while the page accepts a code; cleared as soon as one is taken, so later reads are
        /// ignored until something re-arms it.
        /// </summary>
        bool isScanning;
        public bool IsScanning { get => isScanning; set { if (isScanning == value) return; isScanning = value; OnPropertyChanged(); } }

        string instructions1;
        public string Instructions1
        {
            get => instructions1;
            set
            {
                // The two-argument string.Equals treats two nulls as equal, so assigning null to
                // an unset field raises no notification.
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

        /// <summary>
        /// Fixed false, so this modal reports no top menu.
        /// </summary>
        public bool IsTopMenuVisible => false;

        public ScanActivationCodeViewModel(INavigator navigator, IMessengerService messenger, Microsoft.Extensions.Logging.ILogger<ScanActivationCodeViewModel> logger, IVibration vibrator, ILocalize stringService)
        {
            _logger = logger;
            _logger.LogDebug("RegisterViewModel constructor");
            _messenger = messenger;
            _navigator = navigator;
            _vibrator = vibrator;

            // Texts are looked up once by resource key here; this class never refreshes them
            // afterwards.
            Title = stringService.GetString("Registration_TitleString");

            Instructions1 = stringService.GetString("Registration_DeviceNeedsToBeRegisteredString");
            Instructions2 = stringService.GetString("Registration_ScanQrCodeString");

            // Command wraps the async method, so Execute returns before navigation finishes;
            // nothing awaits the task, which is why DoneScanning catches its own exceptions.
            DoneScanningCommand = new Command<string>(async s => await DoneScanning(s));
        }


        public override void Start()
        {
            base.Start();
            // Re-arms the gate on start; OnAppearing does the same, so either entry point opens
            // it.
            IsScanning = true;
        }

        async Task DoneScanning(string scannedRegistration)
        {
            try
            {
                // Makes the handler one-shot. If the scanner reports a code twice, the first call
                // clears IsScanning and the second returns here, with no second message and no
                // second pop.
                if (!IsScanning) return;
                IsScanning = false;

                _vibrator.Vibrate(TimeSpan.FromMilliseconds(100));
                // Subscribers receive the raw scanned text; this class neither checks nor parses
                // it.
                _messenger.Send(new RegistrationScannedMessage(this, scannedRegistration), RegistrationScannedMessage.MessageId);
                await _navigator.PopModalAsync();
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
            }
        }

        /// <summary>
        /// Runs for every application state message while subscribed, but acts only on Sleeping.
        /// </summary>
        async Task AppStateChanged(ApplicationStateChangedMessage message)
        {
            if (message.State != ApplicationState.Sleeping) return;

            // Closing the gate before the pop keeps a scan that lands during the pop from sending
            // a registration.
            IsScanning = false;

            _logger.LogDebug($"On Application {message.State} - Scanning {(IsScanning ? "ON" : "OFF")}");

            try
            {
                await _navigator.PopModalAsync();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error attempting to gracefully close the RegisterViewModel.");
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            _logger.LogDebug("RegisterViewModel: On Appearing - Scanning ON");

            // Subscribed on each appearance and removed in Cleanup, so the sleep handler is live
            // only while the page is on screen.
            _messenger.Subscribe<ApplicationStateChangedMessage>(this, ApplicationStateChangedMessage.MessageId, async message => await AppStateChanged(message));

            IsScanning = true;
        }

        public override void OnDisappearing()
        {
            _logger.LogDebug("RegisterViewModel: On Appearing - Scanning OFF");

            Cleanup();

            base.OnDisappearing();
        }

        public override void Cleanup()
        {
            IsScanning = false;
            _messenger.Unsubscribe<ApplicationStateChangedMessage>(this, ApplicationStateChangedMessage.MessageId);
            base.Cleanup();
        }
    }
}
