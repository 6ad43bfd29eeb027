/*
 * Drives the main screen of a pull-print mobile client. On the first appearance, and on a resume
 * while the screen is on top, it checks the network, fetches the user's pending jobs, loads
 * billing accounts and updates the document and page counters. The main button runs the same check
 * and then opens the camera scanner. A scanned release-all barcode starts a server-side release
 * that is polled until it finishes or times out. Every long operation is wrapped in SetBusy and
 * ClearBusy, which toggle IsBusy (and with it which commands can run) and show the resulting
 * status in an information alert. An authorization failure anywhere leads to ResetApplication,
 * which can clear the stored server settings after the user agrees.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Evritro.BillingAccounts.Models;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Messages;
using Microsoft.Extensions.Logging;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;
using Evritro.Mobile.SppMobile.Models;
using Xamarin.CommunityToolkit.ObjectModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    /// <summary>
    /// Main screen view model; it builds on AccountViewModel for the billing account list, the
    /// active account and the account modal, which it hands on to the job list page.
    /// </summary>
    [ViewModel]
    public class MainViewModel : AccountViewModel
    {
        /// <summary>
        /// Localized texts read once in the constructor; the status, error and button texts below
        /// are compared and assigned from these fields, so they must be set before any command
        /// runs.
        /// </summary>
        private readonly string CheckingForDocumentsMessage;
        private readonly string PrintingYourDocumentsMessage;
        private readonly string YouHaveNoDocumentsMessage;
        private readonly string YouHaveDocumentsMessage;
        private readonly string PrintButtonTitle;
        private readonly string JobListButtonTitle;
        private readonly string YourDocumentsHaveBeenPrintedMessage;
        private readonly string TimeoutError;
        private readonly string GeneralError;
        private readonly string BadRequestError;
        private readonly string NeedCameraMessage;
        private readonly string SettingsButtonTitle;
        private readonly string AuthenticationError;
        private readonly string CommunicationsError;
        private readonly string AppCodeRetrieveSettings;
        private readonly string MobilePrintNotEnabled;
        private readonly string DocumentCounterMessage;
        private readonly string PageCounterMessage;

        /// <summary>
        /// Latest job list from the server or from a RefreshJobsMessage; null before the first
        /// fetch and after a release reports Released, and OnShowJobList substitutes an empty list
        /// in that case.
        /// </summary>
        private List<JobItem> _jobs;
        
        private readonly ILocalize _stringService;
        private readonly INavigator _navigator;
        private readonly IMobileDataService _mobileDataService;
        private readonly IMessengerService _messenger;
        private readonly IRegistrationService _registrationService;
        private readonly ILogger _logger;
        private readonly IPermissionChecker _permissionChecker;
        private readonly IApplicationSettings _settings;
        private readonly ISettingsDialog _settingsDialog;
        private readonly IStatusService _statusService;
        private readonly ICustomerSettingsService _customerSettingsService;
        private readonly IServerSettings _serverSettings;
        private readonly IDialogService _dialogService;
        private readonly ITokenProvider _tokenProvider;
        private readonly IBranding _brandingService;

        private string progressMessage;
        private string statusText;
        private string buttonText;
        private string jobListButtonText;
        private string printBarcodeText;
        private string mainLabel1;
        private string mainLabel2;
        private string mainLabel3;
        private string appCodeText;
        private string totalPageCounterText;
        private string documentCounterText;
        private int totalJobCount;
        private int totalPageCount;
        private ICommand buttonCommand;
        private ICommand jobListButtonCommand;
        private ICommand showSettingsCommand;
        private ICommand helpCommand;
        private ICommand resetApplicationCommand;
        private ICommand downloadProfileCommand;
        private ICommand closeModalCommand;
        /// <summary>
        /// Set on the first OnAppearing only, so returning to this page from a pushed page does not
        /// re-run the job check; resumes from background go through AppStateChanged instead.
        /// </summary>
        private bool _isViewAppeared;
        /// <summary>
        /// Backing field for IsBusy; it is never set directly, so every change goes through the
        /// setter and refreshes command availability.
        /// </summary>
        private bool _isBusy;
        private bool _showPrivacyModal;
        private PrivacyModal _privacyModal;

        /// <summary>
        /// Each bindable property below follows the same pattern: it compares with the stored value
        /// (ordinal for strings) and raises a change only when the value differs, so repeated
        /// assignments of the same text cause no binding updates.
        /// </summary>
        public string ProgressMessage
        {
            get
            {
                return progressMessage;
            }
            set
            {
                if (string.Equals(progressMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                progressMessage = value;
                OnPropertyChanged(nameof(ProgressMessage));
            }
        }

        public string StatusText
        {
            get
            {
                return statusText;
            }
            set
            {
                if (string.Equals(statusText, value, StringComparison.Ordinal))
                {
                    return;
                }

                statusText = value;
                OnPropertyChanged(nameof(StatusText));
            }
        }

        public string ButtonText
        {
            get
            {
                return buttonText;
            }
            set
            {
                if (string.Equals(buttonText, value, StringComparison.Ordinal))
                {
                    return;
                }

                buttonText = value;
                OnPropertyChanged(nameof(ButtonText));
            }
        }

        public string JobListButtonText
        {
            get
            {
                return jobListButtonText;
            }
            set
            {
                if (string.Equals(jobListButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }

                jobListButtonText = value;
                OnPropertyChanged(nameof(JobListButtonText));
            }
        }

        public string PrintWithMobileText
        {
            get
            {
                return printBarcodeText;
            }
            set
            {
                if (string.Equals(printBarcodeText, value, StringComparison.Ordinal))
                {
                    return;
                }

                printBarcodeText = value;
                OnPropertyChanged(nameof(PrintWithMobileText));
            }
        }

        public string MainLabel1
        {
            get
            {
                return mainLabel1;
            }
            set
            {
                if (string.Equals(mainLabel1, value, StringComparison.Ordinal))
                {
                    return;
                }

                mainLabel1 = value;
                OnPropertyChanged(nameof(MainLabel1));
            }
        }

        public string MainLabel2
        {
            get
            {
                return mainLabel2;
            }
            set
            {
                if (string.Equals(mainLabel2, value, StringComparison.Ordinal))
                {
                    return;
                }

                mainLabel2 = value;
                OnPropertyChanged(nameof(MainLabel2));
            }
        }

        public string MainLabel3
        {
            get
            {
                return mainLabel3;
            }
            set
            {
                if (string.Equals(mainLabel3, value, StringComparison.Ordinal))
                {
                    return;
                }

                mainLabel3 = value;
                OnPropertyChanged(nameof(MainLabel3));
            }
        }

        public string AppCodeText
        {
            get
            {
                return appCodeText;
            }
            set
            {
                if (string.Equals(appCodeText, value, StringComparison.Ordinal))
                {
                    return;
                }

                appCodeText = value;
                OnPropertyChanged(nameof(AppCodeText));
            }
        }

        public string TotalPageCounterText
        {
            get
            {
                return totalPageCounterText;
            }
            set
            {
                if (string.Equals(totalPageCounterText, value, StringComparison.Ordinal))
                {
                    return;
                }

                totalPageCounterText = value;
                OnPropertyChanged(nameof(TotalPageCounterText));
            }
        }

        public string DocumentCounterText
        {
            get
            {
                return documentCounterText;
            }
            set
            {
                if (string.Equals(documentCounterText, value, StringComparison.Ordinal))
                {
                    return;
                }

                documentCounterText = value;
                OnPropertyChanged(nameof(DocumentCounterText));
            }
        }

        public int TotalJobCount
        {
            get
            {
                return totalJobCount;
            }
            set
            {
                if (totalJobCount == value)
                {
                    return;
                }

                totalJobCount = value;
                OnPropertyChanged(nameof(TotalJobCount));
            }
        }

        public int TotalPageCount
        {
            get
            {
                return totalPageCount;
            }
            set
            {
                if (totalPageCount == value)
                {
                    return;
                }

                totalPageCount = value;
                OnPropertyChanged(nameof(TotalPageCount));
            }
        }

        public ICommand ButtonCommand
        {
            get
            {
                return buttonCommand;
            }
            set
            {
                if (Equals(buttonCommand, value))
                {
                    return;
                }                

                buttonCommand = value;
                OnPropertyChanged(nameof(ButtonCommand));
            }
        }

        public ICommand JobListButtonCommand
        {
            get
            {
                return jobListButtonCommand;
            }
            set
            {
                if (Equals(jobListButtonCommand, value))
                {
                    return;
                }

                jobListButtonCommand = value;
                OnPropertyChanged(nameof(JobListButtonCommand));
            }
        }

        public ICommand ShowSettingsCommand
        {
            get
            {
                return showSettingsCommand;
            }
            set
            {
                if (Equals(showSettingsCommand, value))
                {
                    return;
                }

                showSettingsCommand = value;
                OnPropertyChanged(nameof(ShowSettingsCommand));
            }
        }

        public ICommand HelpCommand
        {
            get
            {
                return helpCommand;
            }
            set
            {
                if (Equals(helpCommand, value))
                {
                    return;
                }

                helpCommand = value;
                OnPropertyChanged(nameof(HelpCommand));
            }
        }

        public ICommand ResetApplicationCommand
        {
            get
            {
                return resetApplicationCommand;
            }
            set
            {
                if (Equals(resetApplicationCommand, value))
                {
                    return;
                }

                resetApplicationCommand = value;
                OnPropertyChanged(nameof(ResetApplicationCommand));
            }
        }

        public ICommand DownloadProfileCommand
        {
            get
            {
                return downloadProfileCommand;
            }
            set
            {
                if (Equals(downloadProfileCommand, value))
                {
                    return;
                }

                downloadProfileCommand = value;
                OnPropertyChanged(nameof(DownloadProfileCommand));
            }
        }

        public ICommand CloseModalCommand
        {
            get 
            { 
                return closeModalCommand; 
            }
            set 
            {
                if (Equals(closeModalCommand, value))
                {
                    return;
                }

                closeModalCommand = value;
                OnPropertyChanged(nameof(CloseModalCommand));
            }
        }

        /// <summary>
        /// Central busy flag: turning it on greys out the help text, disables the main and account
        /// buttons and makes the async commands report CanExecute false.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                // The casts below require the four commands to be the AsyncCommand instances
                // created in the constructor, so IsBusy must not change before they are assigned;
                // notifying ChangeCanExecute makes bound buttons re-query CanExecute, which reads
                // IsBusy.
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged(nameof(HelpTextOpacity));
                    OnPropertyChanged(nameof(ButtonEnabled));
                    OnPropertyChanged(nameof(DisabledAccountButton));
                    OnPropertyChanged(nameof(IsBusy));
                    ((AsyncCommand)ButtonCommand).ChangeCanExecute();
                    ((AsyncCommand)JobListButtonCommand).ChangeCanExecute();
                    ((AsyncCommand)HelpCommand).ChangeCanExecute();
                    ((AsyncCommand)DownloadProfileCommand).ChangeCanExecute();
                    RaisePropertyChanged(() => IsBusy);
                    RaisePropertyChanged(() => HelpTextOpacity);
                    RaisePropertyChanged(() => DisabledAccountButton);
                }
            }
        }

        /// <summary>
        /// Read live from the registration service on each access; ShowMobilePrintInstruction
        /// raises its change after refreshing customer settings, because nothing here stores it.
        /// </summary>
        public bool MobilePrintReady => _registrationService.MobilePrintReady;

        private bool AdminModeEnabled => _settings.AdminModeEnabled;

        /// <summary>
        /// Help text is hidden (0) until mobile print is ready, dimmed to 0.3 while busy and fully
        /// visible (1) otherwise.
        /// </summary>
        public double HelpTextOpacity =>  MobilePrintReady ? (IsBusy ? 0.3 : 1) : 0;

        /// <summary>
        /// The manual profile download link appears only on iOS, only once mobile print is ready,
        /// and only when the server settings switch it on.
        /// </summary>
        public bool ShowProfileDownload => 
            DeviceInfo.Platform == DevicePlatform.iOS && MobilePrintReady && _serverSettings.ManualiOSProfileDownloadEnabled;

        public bool ShowSettingButton => DeviceInfo.Platform == DevicePlatform.Android;

        /// <summary>
        /// Looked up on every read rather than cached like the texts set in the constructor.
        /// </summary>
        public string LogoutButtonTitle => _stringService.GetString("Dialog_Title_Logout_Confirmation");

        public bool ButtonEnabled => !IsBusy;

        /// <summary>
        /// The account button is disabled while busy or when there is no active account or it has
        /// no account code; AfterAccountListUpdate re-raises it because it depends on
        /// ActiveAccount.
        /// </summary>
        public bool DisabledAccountButton => IsBusy || ActiveAccount?.AccountCode == null;

        /// <summary>
        /// Bound to the privacy overlay; it starts true only when branding enables the dialog and
        /// the stored confirmed version differs from the current build, and CloseModalCommand turns
        /// it off.
        /// </summary>
        public bool ShowPrivacyModal
        {
            get
            {
                return _showPrivacyModal;
            }
            set
            {
                if (_showPrivacyModal == value)
                {
                    return;
                }

                _showPrivacyModal = value;
                OnPropertyChanged(nameof(ShowPrivacyModal));
                RaisePropertyChanged(() => ShowPrivacyModal);
            }
        }

        /// <summary>
        /// Texts and link for the privacy overlay, built once in the constructor from localized
        /// strings and the branding privacy link.
        /// </summary>
        public PrivacyModal PrivacyModalValue
        {
            get
            {
                return _privacyModal;
            }
            set
            {
                if (Equals(_privacyModal, value))
                {
                    return;
                }

                _privacyModal = value;
                OnPropertyChanged(nameof(PrivacyModalValue));
                RaisePropertyChanged(() => PrivacyModalValue);
            }
        }

        /// <summary>
        /// Stores the injected services, reads all localized texts once, sets the initial labels
        /// and counters, creates the commands and subscribes to barcode and job refresh messages;
        /// it starts no network work, which waits for OnAppearing.
        /// </summary>
        public MainViewModel(
            INavigator navigator,
            IMessengerService messenger,
            ILogger<MainViewModel> logger,
            IMobileDataService mobileDataService,
            IRegistrationService registrationService,
            IPermissionChecker permissions,
            ILocalize stringService,
            IApplicationSettings settings,
            ISettingsDialog settingsDialog,
            IStatusService statusService,
            ICustomerSettingsService customerSettingsService,
            IServerSettings serverSettings,
            IDialogService dialogService,
            ITokenProvider tokenProvider,
            IBranding brandingService) : base(serverSettings, mobileDataService, stringService)
        {
            _navigator = navigator;
            _messenger = messenger;
            _logger = logger;
            _mobileDataService = mobileDataService;
            _permissionChecker = permissions;
            _registrationService = registrationService;
            _stringService = stringService;
            _settings = settings;
            _settingsDialog = settingsDialog;
            _statusService = statusService;
            _customerSettingsService = customerSettingsService;
            _serverSettings = serverSettings;
            _dialogService = dialogService;
            _tokenProvider = tokenProvider;
            _brandingService = brandingService;

            // Written to the field, not the property, so no change is raised during construction;
            // the comparison makes the dialog reappear after any build change until it is closed
            // again.
            _showPrivacyModal = _brandingService.EnabledPrivacyDialog && _serverSettings.PrivacyConfirmVersion != this.BuildVersion;

            CheckingForDocumentsMessage = _stringService.GetString("Main_CheckingForDocumentsMessage");
            PrintingYourDocumentsMessage = _stringService.GetString("Main_PrintingYourDocumentsMessage");
            YouHaveNoDocumentsMessage = _stringService.GetString("Main_YouHaveNoDocumentsMessage");
            YouHaveDocumentsMessage = _stringService.GetString("Main_YouHaveDocumentsMessage");
            PrintButtonTitle = _stringService.GetString("PrintAllButton");
            JobListButtonTitle = _stringService.GetString("Main_JobListButtonTitle");
            YourDocumentsHaveBeenPrintedMessage = _stringService.GetString("Main_YourDocumentsHaveBeenPrintedMessage");
            TimeoutError = _stringService.GetString("Main_TimeoutError");
            GeneralError = _stringService.GetString("Main_GeneralError");
            BadRequestError = _stringService.GetString("Main_BadRequestError");
            NeedCameraMessage = _stringService.GetString("Main_NeedCameraMessage");
            SettingsButtonTitle = _stringService.GetString("Main_SettingsButtonTitle");
            AuthenticationError = _stringService.GetString("Main_AuthenticationError");
            CommunicationsError = _stringService.GetString("Main_CommunicationsError");
            // The help text differs by platform; every platform other than iOS gets the Android
            // wording.
            PrintWithMobileText = DeviceInfo.Platform == DevicePlatform.iOS
                ? _stringService.GetString("Main_MobilePrintHelpText_iOS")
                : _stringService.GetString("Main_MobilePrintHelpText_Android");
            AppCodeText = _stringService.GetString("AppCode_RetrieveAppCode");
            AppCodeRetrieveSettings = _stringService.GetString("AppCode_RetrieveSettings");
            MobilePrintNotEnabled = _stringService.GetString("Mobile_Print_Not_Enabled");

            MainLabel1 = _stringService.GetString("Main_Label1");
            MainLabel2 = _stringService.GetString("Main_Label2");
            MainLabel3 = _stringService.GetString("Main_Label3");

            DocumentCounterMessage = _stringService.GetString("Main_DocumentCounter_Message");
            PageCounterMessage = _stringService.GetString("Main_PageCounter_Message");

            // Counters start with an empty plural suffix, giving the singular form of each counter
            // message until DisplayStringFormat runs with real numbers.
            StatusText = string.Empty;
            ButtonText = PrintButtonTitle;
            JobListButtonText = JobListButtonTitle;
            Title = string.Empty;
            ProgressMessage = string.Empty;
            TotalPageCounterText = string.Format(PageCounterMessage, "");
            DocumentCounterText = string.Format(DocumentCounterMessage, "");

            // The main, help, logout and profile commands share CanExecute, so none of them can
            // start while another operation holds IsBusy.
            ButtonCommand = new AsyncCommand(async () => await OnRefresh(), CanExecute);
            ShowSettingsCommand = new Command(_settingsDialog.Show);
            HelpCommand = new AsyncCommand(async () => await ShowMobilePrintInstruction(), CanExecute);
            // The logout button asks with the logout confirmation text.
            ResetApplicationCommand = new AsyncCommand(() => ResetApplication(true), CanExecute);
            DownloadProfileCommand = new AsyncCommand(async () => await ShowProfileDownloadPage(), CanExecute);
            // The job list command has no CanExecute predicate, so it stays usable while the view
            // model is busy.
            JobListButtonCommand = new AsyncCommand(async () => await OnShowJobList());
            CloseModalCommand = new Command(OnShowPrivacyModal);

            // The barcode subscription exists only here, while the job refresh subscription is
            // also replaced in Start; Cleanup removes both.
            _messenger.Subscribe<BarcodeScannedMessage>(this, BarcodeScannedMessage.MessageId, BarcodeScanned);
            _messenger.Subscribe<RefreshJobsMessage, RefreshJobsPayload>(this, RefreshJobsMessage.MessageId, UpdateJobList);

            // Assigned to the field directly, so no change notification is raised for the initial
            // modal value.
            _privacyModal = new PrivacyModal
            {
                MainMessage = _stringService.GetString("PrivacyText"),
                MoreInfoMessage = _stringService.GetString("PrivacyText1"),
                PrivacyUrl = _brandingService.PrivacyUrl,
                PrivacyLinkText = _stringService.GetString("PrivacyStatementText"),
                BrandingText = _stringService.GetString("BrandingText")
            };
        }

        /// <summary>
        /// Predicate for the AsyncCommands created in the constructor; its value changes only
        /// through the IsBusy setter, which is also what notifies the commands.
        /// </summary>
        private bool CanExecute()
        {
            return !IsBusy;
        }

        private bool CanHelp() => this.MobilePrintReady && !IsBusy;

        /// <summary>
        /// Each subscription is removed before it is added so that calling Start more than once
        /// leaves a single handler per message; it also reports an app-open event to the data
        /// service.
        /// </summary>
        public override void Start()
        {
            _logger.LogDebug("In MainViewModel::Start");

            base.Start();

            _messenger.Unsubscribe<ApplicationStateChangedMessage>(this, ApplicationStateChangedMessage.MessageId);
            _messenger.Subscribe<ApplicationStateChangedMessage>(this, ApplicationStateChangedMessage.MessageId, AppStateChanged);
            _messenger.Unsubscribe<RefreshJobsMessage, RefreshJobsPayload>(this, RefreshJobsMessage.MessageId);
            _messenger.Subscribe<RefreshJobsMessage, RefreshJobsPayload>(this, RefreshJobsMessage.MessageId, UpdateJobList);

            _mobileDataService.SentEventSink(EventSinks.AppOpen);
        }

        /// <summary>
        /// Removes every message subscription this view model holds before the base class cleanup,
        /// so no handler runs on a discarded instance.
        /// </summary>
        public override void Cleanup()
        {
            _messenger.Unsubscribe<BarcodeScannedMessage>(this, BarcodeScannedMessage.MessageId);
            _messenger.Unsubscribe<ApplicationStateChangedMessage>(this, ApplicationStateChangedMessage.MessageId);
            _messenger.Unsubscribe<RefreshJobsMessage, RefreshJobsPayload>(this, RefreshJobsMessage.MessageId);

            base.Cleanup();
        }

        /// <summary>
        /// Starts the job check on the first appearance only; BeginWorkflow is not awaited, so
        /// OnAppearing returns at once while the check runs.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            if (!_isViewAppeared)
            {
                _isViewAppeared = true;
                BeginWorkflow();
            }
        }

        /// <summary>
        /// Hook from the account base class; the account button's enabled state depends on
        /// ActiveAccount, so it must be re-evaluated after the list changes.
        /// </summary>
        protected override void AfterAccountListUpdate()
        {
            RaisePropertyChanged(() => DisabledAccountButton);
        }

        /// <summary>
        /// async void because it is a messenger callback; failures inside ReleaseJobs are caught
        /// there and shown as status text.
        /// </summary>
        private async void BarcodeScanned(BarcodeScannedMessage message)
        {
            _logger.LogDebug("Barcode Scanned: " + message.Barcode + " ");

            //  if the barcode scanner is used to select a printer use the barcode for that and not for login
            if (!message.ReleaseAll)
            {
                // Scans whose ReleaseAll is false are ignored here, so only a release-all scan
                // releases jobs.
                return;
            }

            // The scanned code is passed as is to the release call; it is not checked or parsed
            // here.
            await ReleaseJobs(message.Barcode);
        }

        /// <summary>
        /// Re-runs the job check after the app resumes, but only when this page is the top page and
        /// no modal (such as the scanner or the Android help) is open, so those screens are not
        /// interrupted.
        /// </summary>
        private void AppStateChanged(ApplicationStateChangedMessage message)
        {
            try
            {
                // Any exception from the navigator checks or from starting the workflow is logged
                // and swallowed so that a state change cannot crash the app.
                if (message.State == ApplicationState.Resuming &&
                    _navigator.IsOnTop<MainViewModel>(this) &&
                    !_navigator.ModalStack.Any())
                {
                    _logger.LogDebug($"On ApplicationStateChanged {message.State} - Checking for new jobs...");
                    BeginWorkflow();
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while changing app state.");
            }
        }

        /// <summary>
        /// Starts a busy phase: shows the progress text, clears the previous status and sets
        /// IsBusy, which disables the shared commands.
        /// </summary>
        private void SetBusy(string message)
        {
            this.ProgressMessage = message;
            this.StatusText = string.Empty;
            this.IsBusy = true;
        }

        /// <summary>
        /// Ends a busy phase: clears the progress text, shows a non-empty status in an information
        /// alert and then clears IsBusy; the alert is not awaited, so the commands are enabled
        /// again while it is still open.
        /// </summary>
        private void ClearBusy(string newStatus)
        {

            ProgressMessage = string.Empty;

            // An empty status, such as after a successful settings refresh, ends the busy phase
            // without any dialog.
            if (!string.IsNullOrEmpty(newStatus))
            {
                StatusText = newStatus;
                _dialogService.DisplayAlert(_stringService.GetString("Dialog_Title_Information"),
                    StatusText,
                    _stringService.GetString("Close"));
            }

            IsBusy = false;
        }
        
        /// <summary>
        /// The automatic job check run on first appearance and on resume; unlike OnRefresh it never
        /// opens the scanner, and it maps each failure type to its own status text.
        /// </summary>
        private async Task BeginWorkflow()
        {
            _logger.LogDebug("++BeginWorkflow");

            // Guard against overlapping runs, for example a resume arriving while a release or a
            // manual refresh is still in progress.
            if (IsBusy)
            {
                return;
            }

            string status = "";

            try
            {
                _logger.LogDebug("Checking for Documents");
                // SetBusy runs inside the try so that the finally block's ClearBusy always
                // balances it, whatever exception the check throws.
                SetBusy(CheckingForDocumentsMessage);
                status = await ScanOrChangeSettings();
            }
            catch (CommunicationsException e)
            {
                _logger.LogWarning("Communications exception: " + e.InnerException?.Message);
                status = CommunicationsError;
            }
            catch (TaskCanceledException)
            {
                _logger.LogWarning("Timeout");
                status = TimeoutError;
            }
            catch (UnauthorizedException u)
            {
                // After an authorization failure the status is set first; ResetApplication then
                // asks the user whether to reset, and the authentication error still appears
                // through ClearBusy afterwards.
                _logger.LogError(u, "BeginWorkFlow UnauthorizedException");
                status = AuthenticationError;
                await ResetApplication(false);
            }
            catch (Exception exception)
            {
                _logger.LogWarning("Exception: " + exception.Message);
                // The general message is formatted with an internal error code so that different
                // failure points can be told apart in the shown text.
                status = _stringService.GetString("Main_GeneralError", InternalErrorCodes.GetJobOrScanError);
            }
            finally
            {
                // Runs on every path, including after the reset prompt, so IsBusy is always
                // cleared and the status is always shown.
                ClearBusy(status);
            }

            _logger.LogDebug("--BeginWorkflow");
        }

        /// <summary>
        /// Fetches jobs and accounts, updates the counters and returns the status text to show;
        /// with startScanner set (only from OnRefresh) and at least one job, it opens the scanner
        /// or, without camera permission, switches the main button to settings.
        /// </summary>
        private async Task<string> ScanOrChangeSettings(bool startScanner = false)
        {
            // With no network it returns the connection message before any server call, so the job
            // list and counters keep their previous values.
            if (!_statusService.NetworkConnectionCheck())
            {
                return _stringService.GetString("Main_InternetConnectionError");
            }

            // The fetched list replaces _jobs before anything else so that the job list page and
            // the counters use the same data.
            _jobs = await _mobileDataService.GetJobsAsync();
            var jobCount = _jobs.Count;

            // Accounts are reloaded on every check so that the account button and the job list
            // page see the current active account.
            await this.LoadAccounts();
            DisplayStringFormat(_jobs);

            _logger.LogDebug($"Job count is {jobCount}");

            // With zero jobs the scanner is never opened, even when startScanner is true.
            if (jobCount == 0)
            {
                return YouHaveNoDocumentsMessage;
            }

            var status = YouHaveDocumentsMessage;
            ButtonText = PrintButtonTitle;

            // Only the main button passes true; the automatic workflow stops after updating the
            // counters.
            if (startScanner)
            {
                // A scanner failure is reduced to GeneralError here instead of propagating, so the
                // job count and counters already shown stay valid.
                if (await _permissionChecker.CanHazCamera())
                {
                    try
                    {
                        await Scan(jobCount);
                    }
                    catch
                    {
                        status = GeneralError;
                    }
                }
                else
                {
                    // Without camera permission the main button becomes the settings button.
                    // OnRefresh checks this text: where the platform can open its settings, the
                    // next tap opens them.
                    ButtonText = SettingsButtonTitle;
                    status = NeedCameraMessage;
                }
            }

            return status;
        }

        /// <summary>
        /// Clears every job's Selected flag first so the list page opens with nothing selected; the
        /// page gets the same list object, so selections made there are visible in _jobs.
        /// </summary>
        private async Task OnShowJobList()
        {
            if (this._jobs != null)
            {
                this._jobs.ForEach(x => x.Selected = false);
            }
            await _navigator.PushAsync<JobListViewModel>(model =>
            {
                // A null _jobs (never fetched, or cleared after a full release) becomes an empty
                // list, so the page always gets a non-null collection.
                model.Items = (this._jobs ?? new List<JobItem>());
                model.AccountModalValue = this.AccountModalValue;
                model.ActiveAccount = this.ActiveAccount;
                model.BillingAccountEnabled = BillingAccountEnabled;
            }, animated: true);
        }

        /// <summary>
        /// Hides the privacy overlay and stores the current build as the confirmed version, so the
        /// overlay does not return until the build changes.
        /// </summary>
        private void OnShowPrivacyModal()
        {
            ShowPrivacyModal = false;
            MainThread.BeginInvokeOnMainThread(async () => 
            {
                _serverSettings.PrivacyConfirmVersion = BuildVersion;
            });
        }

        /// <summary>
        /// Main button handler: either opens the system settings (after the camera permission was
        /// refused) or re-checks the jobs with the scanner enabled, then maps any failure to a
        /// status text that ClearBusy shows.
        /// </summary>
        private async Task OnRefresh()
        {
            var status = "";

            try
            {
                // In the scan -> open settings dialog situation the button opens the settings where the
                // platform can; elsewhere (Android) the tap checks the jobs and asks for the camera again.
                if(this.ButtonText == SettingsButtonTitle && _settings.CanOpenSettings)
                {
                    // This branch sets only the progress text and not IsBusy; the ClearBusy in
                    // finally then clears the progress text and shows nothing, because the status
                    // stays empty.
                    ProgressMessage = CheckingForDocumentsMessage;
                    _settings.OpenSettings();
                }
                else
                {
                    // Sets the busy state before the network call so the buttons are disabled for
                    // the whole check.
                    this.SetBusy(CheckingForDocumentsMessage);
                    // In case something has changed or we need the camera
                    status = await this.ScanOrChangeSettings(true);
                }
                // Keeps the progress message visible for at least half a second before ClearBusy
                // removes it.
                await Task.Delay(500);
            }
            catch (CommunicationsException e)
            {
                _logger.LogWarning("Communications exception: " + e.InnerException?.Message);
                status = CommunicationsError;
            }
            catch (TaskCanceledException)
            {
                status = TimeoutError;
            }
            catch (UnauthorizedException)
            {
                // The authentication status is set first so it is still shown after the reset
                // dialog closes.
                status = AuthenticationError;
                await ResetApplication(false);
            }
            catch (ErrorResponseException error)
            {
                // This catch must stay before the general Exception catch, or server errors would
                // lose their body message; AdminModeEnabled chooses between the admin and user
                // texts of the body.
                string errStatus = _stringService.GetString("Main_GeneralError", InternalErrorCodes.HttpErrorOnGetJobOrScan);
                // A server error body's non-empty message takes precedence. If there is no body, a
                // message containing "BadRequest" maps to BadRequestError. Anything else keeps the
                // generic coded error.
                if (error.Body != null)
                {
                    var bodyMessage = AdminModeEnabled ? error.Body.AdminMessage : error.Body.UserMessage;
                    if (!string.IsNullOrEmpty(bodyMessage))
                        errStatus = bodyMessage;
                }
                else if (error.Message != null && error.Message.Contains("BadRequest"))
                {
                    errStatus = BadRequestError;
                }
                status = errStatus;
            }
            catch (Exception ex)
            {
                // Any other exception gets the coded general message, unless its text contains
                // "BadRequest", in which case the bad request text is shown instead.
                var errorStatus = _stringService.GetString("Main_GeneralError", InternalErrorCodes.GetJobOrScanError);
                if (ex.Message != null && ex.Message.Contains("BadRequest"))
                {
                    errorStatus = BadRequestError;
                }
                status = errorStatus;
            }
            finally
            {
                ClearBusy(status);
            }
        }

        /// <summary>
        /// Opens the scanner as a modal with the job count and ReleaseAll set to true;
        /// BarcodeScanned acts only on messages whose ReleaseAll is true.
        /// </summary>
        private async Task Scan(int jobCount)
        {
            await _navigator.PushModalAsync<ScanViewModel>(model =>
            {
                model.JobCount = jobCount;
                model.ReleaseAll = true;
            }, animated: true);
        }

        /// <summary>
        /// Opens the instruction address built from the registration service's iOS printer URL in
        /// the system-preferred browser, outside the app's navigation stack.
        /// </summary>
        private async Task ShowProfileDownloadPage()
        {
            await Browser.OpenAsync(_registrationService.iOSPrinterUrl.ToInstructionUri(), new BrowserLaunchOptions()
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred, TitleMode = BrowserTitleMode.Default
            });
        }

        /// <summary>
        /// Help button handler: refreshes customer and IPP settings from the server, reloads
        /// accounts when needed and then shows the platform's mobile print instructions, or a
        /// not-enabled message when mobile print is still not ready.
        /// </summary>
        private async Task ShowMobilePrintInstruction()
        {
            string status = string.Empty;

            try
            {
                SetBusy(AppCodeRetrieveSettings);

                // Both settings updates finish before MobilePrintReady is read, so the ready check
                // below reflects the server's current state.
                await _customerSettingsService.UpdateSettingsAsync(true);
                await _customerSettingsService.UpdateIppSettingsAsync();

                // Accounts are loaded only when billing is enabled and none is active yet,
                // avoiding a second account call when one is already selected.
                BillingAccountEnabled = _serverSettings.BillingAccountEnabled;
                if(BillingAccountEnabled && ActiveAccount == null)
                {
                    await LoadAccounts();
                }

                // These values are computed from services, so their bindings must be told
                // explicitly that the refreshed settings may have changed them.
                RaisePropertyChanged(() => MobilePrintReady);
                RaisePropertyChanged(() => ShowProfileDownload);
                RaisePropertyChanged(() => BillingAccountEnabled);

                // The return still runs the finally block, so the not-enabled text is shown
                // through ClearBusy.
                if (!MobilePrintReady)
                {
                    status = MobilePrintNotEnabled;
                    return;
                }

                // iOS gets a pushed page with a print button, Android a modal help page; on any
                // other platform nothing is opened and the busy phase simply ends.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    await _navigator.PushAsync<iOSInstructionViewModel>(model =>
                    {
                        model.ShowPrintButton = true;
                        model.ShowResetButton = false;
                    }, animated: true);
                }
                else if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    await _navigator.PushModalAsync<DroidHelpViewModel>(model =>
                    {
                        model.IsFirstLaunch = false;
                    }, animated: true);
                }
            }
            catch (UnauthorizedException)
            {
                // On an authorization failure the status stays empty, so only the reset prompt
                // appears and no information alert follows.
                await ResetApplication(false);
            }
            catch (Exception e)
            {
                status = _stringService.GetString("Main_GeneralError", InternalErrorCodes.MobilePrintInstructionError);
                _logger.LogError(e, e.Message);
            }
            finally
            {
                ClearBusy(status);
            }
        }

        /// <summary>
        /// Asks for confirmation and, once the user agrees, revokes the token, clears the stored
        /// server, customer and cloud environment settings and broadcasts ApplicationResetMessage;
        /// when the user declines nothing changes.
        /// </summary>
        private async Task ResetApplication(bool requireUserConfirm)
        {
            bool confirmed = true;

            // True comes from the logout command and shows the logout wording; false comes from
            // authorization failures and shows the general reset wording; both dialogs offer yes
            // and no.
            if (requireUserConfirm)
            {
                confirmed = await _dialogService.DisplayAlert(
                    _stringService.GetString("Dialog_Title_Logout_Confirmation"),
                    _stringService.GetString("ResetMessageWithUserConfirm"),
                    _stringService.GetString("Yes"),
                    _stringService.GetString("No"));
            }
            else
            {
                confirmed = await _dialogService.DisplayAlert(
                    _stringService.GetString("Dialog_Title_Information"),
                    _stringService.GetString("ResetMessage"),
                    _stringService.GetString("Yes"),
                    _stringService.GetString("No"));
            }

            if (confirmed)
            {
                IsBusy = true;

                // IsBusy is held while the token is revoked so that no command can start against
                // settings that are being cleared.
                await _tokenProvider.RevokeToken();
                _serverSettings.Server = null;
                _serverSettings.CustomerId = null;
                _serverSettings.CloudEnvironment = null;

                IsBusy = false;
                // Sent only after the settings are cleared, so receivers of the reset message see
                // the emptied server settings.
                _messenger.Send(new ApplicationResetMessage(this), ApplicationResetMessage.MessageId);
            }
        }

        /// <summary>
        /// Asks the server to release every job for the scanned code and then polls the release
        /// status until it reports Released or Error or the time limit passes, then shows the
        /// outcome and refreshes the jobs.
        /// </summary>
        private async Task ReleaseJobs(string barcode)
        {
            // Starts as GeneralError, so a null release response ends with the general error
            // shown.
            string status = GeneralError;

            try
            {
                this.SetBusy(PrintingYourDocumentsMessage);

                var jobRelease = await _mobileDataService.ReleaseAllJobsAsync(barcode);

                // A null release skips the polling entirely and falls through to the finally block
                // with the initial status.
                if (jobRelease != null)
                {
                    var done = false;
                    var timer = new Stopwatch();
                    timer.Start();

                    // The time limit in milliseconds is 20 seconds per job with a 60-second
                    // minimum: 2 jobs give max(60, 40) = 60 seconds (60000 ms), 5 jobs give
                    // max(60, 100) = 100 seconds (100000 ms).
                    var maxWaitTime = (Math.Max(60, jobRelease.Jobs.Count * 20) * 1000);
                    SecureJobReleaseStatus jobStatus = null;

                    do
                    {
                        _logger.LogDebug($"Polling for document release status update with release id '{jobRelease.Id}'");
                        // The 10-second wait comes before every poll, so the first status arrives
                        // after about 10 seconds and a 60-second limit allows about six polls.
                        await Task.Delay(1000 * 10);
                        jobStatus = await _mobileDataService.ReleaseAllJobsStatusAsync(jobRelease.Id);
                        // Releasing only logs progress and keeps polling; Error and Released end
                        // the loop; any other status also keeps the loop going until the time
                        // limit.
                        switch (jobStatus.Status)
                        {
                            case SecureJobReleaseStatusEnum.Releasing:
                                _logger.LogDebug($"{jobStatus.Progress.Released}/{jobStatus.Progress.Total} documents released to printer");
                                break;
                            case SecureJobReleaseStatusEnum.Error:
                                // The server's error text becomes the status, choosing the admin
                                // or user message the same way the error handlers do.
                                status = AdminModeEnabled ? jobStatus.ErrorMessage.AdminMessage : jobStatus.ErrorMessage.UserMessage;
                                _logger.LogWarning($"{jobStatus.Progress.Released}/{jobStatus.Progress.Total} Error:  {status}");
                                done = true;
                                break;
                            case SecureJobReleaseStatusEnum.Released:
                                _logger.LogDebug("All documents releaed to printer");
                                // We are done.
                                done = true;
                                // A full release clears the cached list, so the job list page
                                // shows no jobs until the next fetch.
                                _jobs = null;
                                break;
                        }
                    }
                    while (!done && timer.ElapsedMilliseconds < maxWaitTime);

                    // When the loop ends at the time limit, the elapsed time is logged as a
                    // warning.
                    if (!done)
                    {
                        _logger.LogWarning($"Waited {timer.ElapsedMilliseconds} ms and never got released state.");
                    }

                    // When the last status was not Error, the printed message becomes the status
                    // and OnRefresh fetches the jobs and counters again.
                    if (jobStatus.Status != SecureJobReleaseStatusEnum.Error)
                    {
                        status = YourDocumentsHaveBeenPrintedMessage;
                        await OnRefresh();
                    }
                }
            }
            catch (CommunicationsException e)
            {
                _logger.LogWarning("Communications exception: " + e.InnerException?.Message);
                status = CommunicationsError;
            }
            catch (TaskCanceledException)
            {
                status = TimeoutError;
            }
            catch (UnauthorizedException)
            {
                status = AuthenticationError;
                await ResetApplication(false);
            }
            catch (ErrorResponseException error)
            {
                // Same body-message precedence as in OnRefresh, but with the release error code in
                // the general message.
                string errStatus = _stringService.GetString("Main_GeneralError", InternalErrorCodes.HttpErrorOnRelease);
                if (error.Body != null)
                {
                    var bodyMessage = AdminModeEnabled ? error.Body.AdminMessage : error.Body.UserMessage;
                    if (!string.IsNullOrEmpty(bodyMessage))
                        errStatus = bodyMessage;
                }
                else if (error.Message != null && error.Message.Contains("BadRequest"))
                {
                    errStatus = BadRequestError;
                }
                status = errStatus;
            }
            catch (Exception ex)
            {
                // Coded general release error, replaced by the bad request text when the exception
                // message contains "BadRequest".
                var errorStatus = _stringService.GetString("Main_GeneralError", InternalErrorCodes.ReleaseError);
                if (ex.Message != null && ex.Message.Contains("BadRequest"))
                {
                    errorStatus = BadRequestError;
                }
                status = errorStatus;
            }
            finally
            {
                // ClearBusy shows the final release status; OnRefresh, when it ran, has already
                // ended its own busy phase.
                ClearBusy(status);
            }
        }

        /// <summary>
        /// Handles job lists sent by other screens: it replaces _jobs and updates the counters
        /// without a server call, and copies the active account and account list only when billing
        /// accounts are enabled.
        /// </summary>
        private void UpdateJobList(RefreshJobsMessage message, RefreshJobsPayload payload)
        {
            _jobs = payload.Jobs;
            if (BillingAccountEnabled)
            {
                this.ActiveAccount = payload.ActiveAccount;
                this.AccountModalValue = new AccountModal { Accounts = payload.Accounts };
            }
            DisplayStringFormat(payload.Jobs);
        }

        /// <summary>
        /// Recomputes the totals from the given list and formats the counter texts with "s" only
        /// for counts above one: 1 job with 3 pages gives "" for the document counter and "s" for
        /// the pages, and an empty list gives 0 and 0 with both suffixes empty.
        /// </summary>
        private void DisplayStringFormat(List<JobItem> jobs)
        {
            // Pages are summed from each job's TotalPages, so jobs of differing sizes add up
            // directly.
            TotalPageCount = jobs.Select(x => x.TotalPages).Sum();
            TotalJobCount = jobs.Count;
            TotalPageCounterText = string.Format(PageCounterMessage, TotalPageCount > 1 ? "s" : "");
            DocumentCounterText = string.Format(DocumentCounterMessage, TotalJobCount > 1 ? "s" : "");
        }
    }
}
