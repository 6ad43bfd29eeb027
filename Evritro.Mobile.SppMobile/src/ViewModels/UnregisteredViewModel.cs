/*
 * View model for the unregistered start screen, which brings the device to a registered state in
 * one of two ways: scanning an activation code or signing in with an e-mail address against a
 * cloud environment. Scanning opens a scan page, whose result comes back as a
 * RegistrationScannedMessage and is parsed into a RegistrationCode, while sign-in builds that code
 * itself from the chosen environment's endpoint. Both paths meet in the RegistrationCode overload
 * of RegisterApp, which checks the server's status endpoint, registers, and on success sends
 * RegistrationSuccessfulMessage. IsBusy is shared state that disables the login and scan commands
 * while work runs, and Status, ProgressMessage and the banner texts report the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Flurl;
using Flurl.Util;
using IdentityModel.OidcClient.Browser;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Messages;
using Evritro.Mobile.SppMobile.Models;
using Evritro.Mobile.SppMobile.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    [ViewModel]
    public class UnregisteredViewModel : ViewModelBase
    {
        private readonly INavigator _navigator;
        private readonly IMessengerService _messenger;
        private readonly IRegistrationService _registrationService;
        private readonly ILogger _logger;
        private readonly IPermissionChecker _permissionChecker;
        private readonly IApplicationSettings _settings;
        private readonly ILocalize _localeService;
        private readonly IBranding _brandingService;
        private readonly ISettingsDialog _settingsDialog;
        private readonly IQrCodeParser _qrCodeParser;
        private readonly IDialogService _dialogService;
        private readonly IStatusService _statusService;
        private readonly IServerSettings _serverSettings;
        private readonly IUserTokenService _userTokenService;
        private readonly ITokenStorage _tokenStorage;
        /// <summary>
        /// Starts true only when branding enables the privacy dialog and the build version differs
        /// from the one last confirmed; OnShowPrivacyModal clears it.
        /// </summary>
        private bool _showPrivacyModal;
        private PrivacyModal _privacyModal;
        private readonly ICloudEnvironmentResolver _cloudEnvironmentResolver;
        private string _welcomeText;
        private string _instructions1;
        private string _instructions2;
        private string _ProgressMessage;
        private string _pinMessage;
        /// <summary>
        /// Shared with the bound view and reset at the start of each login, scan and registration
        /// attempt before an error or success is set on it.
        /// </summary>
        private StatusIndicator _status = new StatusIndicator();
        private string _loginCommandTitle;
        private string _scanCommandTitle;
        private ICommand _loginCommand;
        private ICommand _scanCommand;
        private ICommand _showSettingsCommand;
        private ICommand _closeModalCommand;
        private string _emailAddress;
        private bool _emailAddressValid;

        /// <summary>
        /// Read by CanScan, so it gates both LoginCommand and ScanCommand.
        /// </summary>
        private bool _isBusy = false;

        public string WelcomeText
        {
            get { return _welcomeText; }
            set
            {
                if (string.Equals(_welcomeText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _welcomeText = value;
                OnPropertyChanged("WelcomeText");
            }
        }

        public string Instructions1
        {
            get { return _instructions1; }
            set
            {
                if (string.Equals(_instructions1, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instructions1 = value;
                OnPropertyChanged("Instructions1");
            }
        }

        public string Instructions2
        {
            get { return _instructions2; }
            set
            {
                if (string.Equals(_instructions2, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instructions2 = value;
                OnPropertyChanged("Instructions2");
            }
        }

        public string ProgressMessage
        {
            get { return _ProgressMessage; }
            set
            {
                if (string.Equals(_ProgressMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                _ProgressMessage = value;
                OnPropertyChanged("ProgressMessage");
            }
        }

        public string PinMessage
        {
            get { return _pinMessage; }
            set
            {
                if (string.Equals(_pinMessage, value, StringComparison.Ordinal)) return;
                _pinMessage = value;
                OnPropertyChanged("PinMessage");
            }
        }

        /// <summary>
        /// The settings button is offered on Android only; ShowSettingsCommand opens the settings
        /// dialog regardless of platform.
        /// </summary>
        public bool ShowSettingButton => DeviceInfo.Platform == DevicePlatform.Android;

        public StatusIndicator Status
        {
            get { return _status; }
            set
            {
                if (Equals(_status, value))
                {
                    return;
                }

                _status = value;
                OnPropertyChanged("Status");
            }
        }

        public string LoginCommandTitle
        {
            get { return _loginCommandTitle; }
            set
            {
                if (string.Equals(_loginCommandTitle, value, StringComparison.Ordinal)) return;
                _loginCommandTitle = value;
                OnPropertyChanged("LoginCommandTitle");
            }
        }
             
        public string ScanCommandTitle
        {
            get { return _scanCommandTitle; }
            set
            {
                if (string.Equals(_scanCommandTitle, value, StringComparison.Ordinal)) return;
                _scanCommandTitle = value;
                OnPropertyChanged("ScanCommandTitle");
            }
        }

        /// <summary>
        /// Replaced only in the constructor; its execute check is CanScan, not CanSignin, so it
        /// follows IsBusy alone.
        /// </summary>
        public ICommand LoginCommand
        {
            get { return _loginCommand; }
            set
            {
                if (Equals(_loginCommand, value)) return;
                _loginCommand = value;
                OnPropertyChanged("LoginCommand");
            }
        }
             
        /// <summary>
        /// Replaced again after a successful version 1 registration, so views must rebind on the
        /// change notification rather than cache the first command.
        /// </summary>
        public ICommand ScanCommand
        {
            get { return _scanCommand; }
            set
            {
                if (Equals(_scanCommand, value)) return;
                _scanCommand = value;
                OnPropertyChanged("ScanCommand");
            }
        }

        public ICommand ShowSettingsCommand
        {
            get { return _showSettingsCommand; }
            set
            {
                if (Equals(_showSettingsCommand, value)) return;
                _showSettingsCommand = value;
                OnPropertyChanged("ShowSettingsCommand");
            }
        }
             
        public ICommand CloseModalCommand
        {
            get { return _closeModalCommand; }
            set
            {
                if (Equals(_closeModalCommand, value)) return;
                _closeModalCommand = value;
                OnPropertyChanged("CloseModalCommand");
            }
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                if (string.Equals(_emailAddress, value, StringComparison.Ordinal))
                {
                    return;
                }

                _emailAddress = value;
                OnPropertyChanged("EmailAddress");
            }
        }
             
        /// <summary>
        /// Reads through to the resolver on each get, so it reflects whatever list the resolver
        /// holds at that moment.
        /// </summary>
        public IReadOnlyCollection<ICloudEnvironment> CloudEnvironments => _cloudEnvironmentResolver.Environments;

        /// <summary>
        /// Builds a new filtered list on every read; only environments marked public are offered
        /// for manual selection.
        /// </summary>
        public IReadOnlyCollection<ICloudEnvironment> PublicCloudEnvironments => _cloudEnvironmentResolver.Environments.Where(e => e.IsPublic).ToList().AsReadOnly();
        
        public ICloudEnvironment SelectedCloudEnvironment
        {
            get
            {
                // The selection lives in the resolver, not in this view model, so changes made
                // elsewhere (OnLogin, RegisterApp) show up here without a setter call.
                return _cloudEnvironmentResolver.Current;
            }

            set
            {
                if (Equals(SelectedCloudEnvironment, value))
                {
                    return;
                }

                // A null selection is replaced by the environment whose code appears before the
                // first colon of the e-mail entry, if there is one; unlike OnLogin this match also
                // accepts public environments. With no address yet the selection stays null.
                if (value == null)
                {
                    var emailAddressSplit = EmailAddress?.SplitOnFirstOccurence(':');
                    if (emailAddressSplit?.Length > 1)
                    {
                        value = CloudEnvironments.FirstOrDefault(e => StringComparer.OrdinalIgnoreCase.Equals(emailAddressSplit[0], e.Code));
                    }
                }

                // CanSelectCloudEnvironment and CanSignin both derive from the selection, so they
                // are announced along with it.
                _cloudEnvironmentResolver.Current = value;
                OnPropertyChanged("CanSelectCloudEnvironment");
                OnPropertyChanged("CanSignin");
                OnPropertyChanged("SelectedCloudEnvironment");
            }
        }

        /// <summary>
        /// The picker is shown only when there is a real choice, that is, two or more public
        /// environments; with one or none it stays hidden.
        /// </summary>
        public bool CloudEnvironmentPickerVisible => _cloudEnvironmentResolver.Environments.Count(e => e.IsPublic) > 1;

        /// <summary>
        /// A non-public environment, which only an e-mail prefix or the resolver's stored value can
        /// select, locks the picker; no selection or a public one leaves it editable.
        /// </summary>
        public bool CanSelectCloudEnvironment => SelectedCloudEnvironment == null || SelectedCloudEnvironment.IsPublic;
        
        public bool EmailAddressValid
        {
            get
            {
                return _emailAddressValid;
            }

            set
            {
                if (_emailAddressValid == value)
                {
                    return;
                }

                _emailAddressValid = value;
                // CanSignin is derived from this flag, so it is announced before the flag's own
                // change.
                OnPropertyChanged("CanSignin");
                OnPropertyChanged("EmailAddressValid");
            }
        }

        /// <summary>
        /// Sign-in needs both a valid address and a selected environment; for example a valid
        /// address with no environment yields false.
        /// </summary>
        public bool CanSignin => EmailAddressValid && SelectedCloudEnvironment != null;

        public string Tenant
        {
            // Reads and writes go straight to the server settings, so the tenant persists wherever
            // they store CustomerId.
            get { return _serverSettings.CustomerId; }

            set
            {
                if (string.Equals(Tenant, value, StringComparison.Ordinal))
                {
                    return;
                }

                // A blank or whitespace tenant is stored as "common"; the equality check above
                // compares the raw value, so setting blank when "common" is stored still writes
                // and announces it.
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = "common";
                }

                _serverSettings.CustomerId = value;
                OnPropertyChanged("Tenant");
            }
        }

        private bool AdminModeEnabled => _settings.AdminModeEnabled;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                // The casts expect both commands to be Command instances that already exist;
                // ChangeCanExecute makes bound buttons query CanScan again so they disable while
                // busy and enable afterwards.
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                    ((Command)LoginCommand).ChangeCanExecute();
                    ((Command)ScanCommand).ChangeCanExecute();
                }
            }
        }
             
        public UnregisteredViewModel(INavigator navigator,
                    IMessengerService messenger,
                    ILogger<UnregisteredViewModel> logger,
                    IRegistrationService registrationService,
                    IPermissionChecker permissionChecker, 
                    IApplicationSettings settings,
                    ILocalize localeService,
                    IBranding brandingService,
                    ISettingsDialog settingsDialog,
                    IQrCodeParser qrCodeParser,
                    IDialogService dialogService,
                    IStatusService statusService,
                    IServerSettings serverSettings,
                    IUserTokenService userTokenService,
                    ITokenStorage tokenStorage,
                    ICloudEnvironmentResolver cloudEnvironmentResolver)
        {
            _navigator = navigator;
            _messenger = messenger;
            _logger = logger;
            _registrationService = registrationService;
            _permissionChecker = permissionChecker;
            _localeService = localeService;
            _brandingService = brandingService;
            _settings = settings;
            _settingsDialog = settingsDialog;
            _qrCodeParser = qrCodeParser;
            _dialogService = dialogService;
            _statusService = statusService;
            _serverSettings = serverSettings;
            _userTokenService = userTokenService;
            _tokenStorage = tokenStorage;

            // Setters called from here on only touch locale, branding and server settings; the
            // resolver is not assigned until later in the constructor, so nothing that reads
            // SelectedCloudEnvironment may run before that.
            Title = string.Empty;

            WelcomeText = _localeService.GetString("Unregistered_WelcomeBanner");
            // The localized Instructions1 text is a format string whose first placeholder receives
            // the application name.
            Instructions1 = string.Format(_localeService.GetString("Unregistered_Instructions1"), _brandingService.ApplicationName);
            Instructions2 = _localeService.GetString("Unregistered_Instructions2");
            PinMessage = string.Empty;
            ProgressMessage = string.Empty;
            _showPrivacyModal = _brandingService.EnabledPrivacyDialog && _serverSettings.PrivacyConfirmVersion != BuildVersion;

            LoginCommandTitle = _localeService.GetString("Unregistered_LoginButtonText");
            ScanCommandTitle = _localeService.GetString("Unregistered_ScanButtonText");
            // Both commands share CanScan, so a sign-in in progress and a scan in progress block
            // each other only through IsBusy.
            LoginCommand = new Command(async () => { await OnLogin(); }, CanScan);
            ScanCommand = new Command(async () => { await OnScan(); }, CanScan);
            ShowSettingsCommand = new Command(_settingsDialog.Show);
            CloseModalCommand = new Command(OnShowPrivacyModal);

            // Scan results arrive asynchronously from the scan page; the subscription is removed
            // in Cleanup.
            _messenger.Subscribe<RegistrationScannedMessage>(this, RegistrationScannedMessage.MessageId, async message => await RegistrationScanned(message), null);

            _logger.LogDebug($"Currently, admin mode is {_settings.AdminModeEnabled}");

            _privacyModal = new PrivacyModal()
            {
                MainMessage = _localeService.GetString("PrivacyText"),
                MoreInfoMessage = _localeService.GetString("PrivacyText1"),
                PrivacyUrl = _brandingService.PrivacyUrl,
                PrivacyLinkText = _localeService.GetString("PrivacyStatementText"),
                BrandingText = _localeService.GetString("BrandingText")
            };

            _cloudEnvironmentResolver = cloudEnvironmentResolver;

            // A stored non-public environment is cleared so the picker starts empty; a public one,
            // or none, is kept as it is.
            if (_cloudEnvironmentResolver.Current?.IsPublic == false)
            {
                _cloudEnvironmentResolver.Current = null;
            }
        }

        public PrivacyModal PrivacyModalValue
        {
            get { return _privacyModal; }

            set
            {
                if (Equals(_privacyModal, value))
                {
                    return;
                }

                _privacyModal = value;
                OnPropertyChanged("PrivacyModalValue");
                // Raises a second notification for the same property through the base class's
                // expression-based helper.
                RaisePropertyChanged(() => PrivacyModalValue);
            }
        }

        public bool ShowPrivacyModal
        {
            get { return _showPrivacyModal; }

            set
            {
                if (_showPrivacyModal == value)
                {
                    return;
                }

                _showPrivacyModal = value;
                OnPropertyChanged("ShowPrivacyModal");
                RaisePropertyChanged(() => ShowPrivacyModal);
            }
        }


        /// <summary>
        /// Drops the message subscription so a discarded view model no longer receives scan
        /// results.
        /// </summary>
        public override void Cleanup()
        {
            _messenger.Unsubscribe<RegistrationScannedMessage>(this, RegistrationScannedMessage.MessageId);
            base.Cleanup();
        }

        /// <summary>
        /// Handler for scanned codes; any exception escaping RegisterApp is only logged, so a
        /// failure here never reaches the messenger's delivery loop.
        /// </summary>
        private async Task RegistrationScanned(RegistrationScannedMessage message)
        {
            try
            {
                _logger.LogDebug($"MainViewModel: Registration Scanned: {message.RegistrationCode} ");
                await RegisterApp(message.RegistrationCode);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while processing scanned barcode");
            }
        }

        public bool CanScan()
        {
            return !IsBusy;
        }

        /// <summary>
        /// Sign-in path: resolves the environment from an optional prefix, authenticates in a
        /// browser, stores the token and tenant, and then registers with a synthetic version 10
        /// code pointing at the environment's API endpoint.
        /// </summary>
        private async Task OnLogin()
        {
            ProgressMessage = string.Empty;
            Status.Reset();

            try
            {
                var emailAddress = EmailAddress;
                // An entry of the form "code:name" is split at the first colon; when "code"
                // matches a non-public environment case-insensitively, that environment is
                // selected and only "name" is passed on, otherwise the whole entry is used as
                // typed.
                var emailAddressSplit = EmailAddress.SplitOnFirstOccurence(':');
                if (emailAddressSplit.Length > 1)
                {
                    var emailCloudEnvironment = CloudEnvironments.FirstOrDefault(e =>
                        !e.IsPublic && StringComparer.OrdinalIgnoreCase.Equals(emailAddressSplit[0], e.Code));
                    if (emailCloudEnvironment != null)
                    {
                        _cloudEnvironmentResolver.Current = emailCloudEnvironment;
                        emailAddress = emailAddressSplit[1];
                    }
                }

                // The browser returns to the app through the "sppmobile:/" callback; the call
                // yields the token and the claims principal of the signed-in user.
                var (token, principal) = await _userTokenService.Authenticate(new WebAuthenticatorBrowser("sppmobile:/"), emailAddress);
                _tokenStorage.Token = token;
                // The tenant comes from the customer-id claim; if the principal has no such claim,
                // CustomerId is set to null.
                _serverSettings.CustomerId = principal.Claims.FirstOrDefault(claim => claim.Type == "urn:mps:claim:customer-id")?.Value;
                // An environment must be selected by this point; with none, the dereference throws
                // and the last catch shows the general error.
                _serverSettings.Server = _cloudEnvironmentResolver.Current.ServiceEndpoint("api", "https");
                
                // Version 10 makes RegisterApp rewrite the endpoint to the host plus the fixed
                // service path, and the empty QR text is never used because only version 1
                // computes a PIN.
                await RegisterApp(new RegistrationCode() { IsValid = true, ServerUrl = _cloudEnvironmentResolver.Current.ServiceEndpoint("api", "https"), ValidateSsl = true, Version = 10 }, String.Empty);
            }
            catch (UnauthorizedException)
            {
                // An unauthorized result ends sign-in quietly, with no status message.
                return;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "User authentication failure: {Message}", e.Message);
                Status.SetError(_localeService.GetString("Unregistered_GeneralError", InternalErrorCodes.RegistrationOnScanError));
            }
        }

        /// <summary>
        /// Scan path: checks camera permission and connectivity, then opens the scan page modally;
        /// the scanned code comes back later through RegistrationScanned, not from this method.
        /// </summary>
        private async Task OnScan()
        {
            ProgressMessage = string.Empty;
            Status.Reset();
            IsBusy = true;

            try
            {
                // we can't push the modal immediately as the command immediately resets and we get a flicker on the setting button.
                await Task.Delay(70);

                // When the camera permission is refused, nothing is shown and the method just
                // clears IsBusy.
                if (await _permissionChecker.CanHazCamera())
                {
                    if (_statusService.NetworkConnectionCheck())
                    {
                        await _navigator.PushModalAsync<ScanActivationCodeViewModel>();
                    }
                    else
                    {
                        await _dialogService.DisplayAlert(_localeService.GetString("Dialog_Title_Information"),
                            _localeService.GetString("Main_InternetConnectionError"),
                            _localeService.GetString("Close"));
                    }
                }
            }
            catch (TaskCanceledException)
            {
                Status.SetError(_localeService.GetString("Unregistered_TimeoutError"));
            }
            catch (UnauthorizedException ex)
            {
                Status.SetError(_localeService.GetString("Unregistered_GeneralError", ex.ErrorCode));
            }
            catch (Exception)
            {
                Status.SetError(_localeService.GetString("Unregistered_GeneralError", InternalErrorCodes.RegistrationOnScanError));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Parses scanned text into a RegistrationCode and delegates; an unparseable or invalid
        /// code shows the invalid-QR status and turns the scan button into a retry.
        /// </summary>
        private async Task RegisterApp(string qrCode)
        {
            ProgressMessage = _localeService.GetString("Unregistered_ConfiguringDeviceString");
            Status.Reset();
            // The inner overload also sets and clears IsBusy; its finally clears it first and this
            // one's finally clears it again, which has no further effect.
            IsBusy = true;

            try
            {
                var registrationCode = _qrCodeParser.Parse(qrCode);
                if (!registrationCode.IsValid)
                {
                    throw new InvalidRegistrationCodeException();
                }

                await RegisterApp(registrationCode, qrCode);
            }
            catch (InvalidRegistrationCodeException)
            {
                Status.SetError(_localeService.GetString("Unregistered_InvalidQrCode"));
                ScanCommandTitle = _localeService.GetString("Unregistered_RetryButtonText");
            }
            catch (ErrorResponseException ex)
            {
                _logger.LogError(ex, "ErrorResponseException occurred.");
                var statusMessage = AdminModeEnabled ? ex.Body.AdminMessage : ex.Body.UserMessage;
                Status.SetError(statusMessage);
            }
            catch (TaskCanceledException)
            {
                _logger.LogWarning("TaskCanceledException occurred.");
                Status.SetError(_localeService.GetString("Unregistered_TimeoutError"));
            }
            catch (UnauthorizedException ex)
            {
                _logger.LogWarning(ex, "UnauthorizedException occurred.");
                Status.SetError(_localeService.GetString("Unregistered_GeneralError", ex.ErrorCode));
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "Unhandled exception occurred.");
                Status.SetError(_localeService.GetString("Unregistered_GeneralError", InternalErrorCodes.RegistrationOnScanError));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Shared registration step for both paths: adjusts the environment and endpoint by code
        /// version, requires the status check to pass, registers, and then updates the screen
        /// according to the version.
        /// </summary>
        private async Task RegisterApp(RegistrationCode registrationCode, string qrCode)
        {
            ProgressMessage = _localeService.GetString("Unregistered_ConfiguringDeviceString");
            Status.Reset();
            IsBusy = true;

            try
            {
                var serverUrl = registrationCode.ServerUrl;
                // Versions 1 and 4 carry their own server, so any selected environment is cleared
                // to keep it from pointing elsewhere; version 10 keeps the environment chosen at
                // sign-in.
                switch (registrationCode.Version)
                {
                    // PC Client own pin code and building/room code, we need to clear any existing cloud environment
                    case 1:
                    case 4:
                        _cloudEnvironmentResolver.Current = null;
                        break;
                }

                switch (registrationCode.Version)
                {
                    case 4:
                    case 10:
                        // Pulls the host from the url we scanned and hardcodes the api location
                        var uri = new Uri(registrationCode.ServerUrl);
                        serverUrl = $"{uri.Scheme + "://" + uri.Authority.TrimEnd('/')}/SecurePullPrintMobileDataService";
                        break;
                }

                // The health probe is the endpoint plus "/status-check" with any trailing slash
                // trimmed first; if it fails, registration is not attempted and the health-check
                // error code is shown.
                if (!await _statusService.ServicesConnectionCheck($"{serverUrl.TrimEnd('/')}/status-check"))
                {
                    Status.SetError(_localeService.GetString("Unregistered_GeneralError", InternalErrorCodes.HealthCheckError));
                    return;
                }

                // A false result means the server refused without throwing and leads to the
                // failure status and a retry button.
                if (await _registrationService.RegisterAsync(registrationCode))
                {
                    Status.SetSuccess(string.Empty);

                    switch (registrationCode.Version)
                    {
                        //PC Client Activation Code (pin code and building/room code)
                        case 1:
                            // The PIN is derived from the raw scanned text, so the same code
                            // always yields the same PIN to show to the user.
                            PinMessage = CalculatePin(qrCode);
                            WelcomeText = _localeService.GetString("Unregistered_SuccessBanner");
                            Instructions1 = _localeService.GetString("Unregistered_SuccessMessage");
                            Instructions2 = string.Empty;
                            ScanCommandTitle = _localeService.GetString("Unregistered_OkButtonText");

                            // This replacement has no execute check, so it stays enabled
                            // regardless of IsBusy; pressing it hands control back to the main
                            // page through the success message.
                            ScanCommand = new Command(async () =>
                            {
                                try
                                {
                                    // we can't push the modal immediately as the command immediately resets and we get a flicker
                                    await Task.Delay(70);
                                    _messenger.Send(new RegistrationSuccessfulMessage(this), RegistrationSuccessfulMessage.MessageId);

                                }
                                catch (Exception ex)
                                {
                                    _logger.LogError(ex, "Unexpected error while transferring back to main page.");
                                }
                            });
                            break;

                        // driver authenticate code and simplified authenticate code
                        case 4:
                        // These versions need no user confirmation, so the texts are blanked and
                        // the success message is sent right after the same short delay.
                        case 10:
                            WelcomeText = string.Empty;
                            Instructions1 = string.Empty;
                            Instructions2 = string.Empty;
                            ScanCommandTitle = string.Empty;
                            // Waits briefly so the command finishes resetting before navigation
                            // begins.
                            await Task.Delay(70);
                            _messenger.Send(new RegistrationSuccessfulMessage(this), RegistrationSuccessfulMessage.MessageId);
                            break;
                    }
                }
                else
                {
                    Status.SetError(_localeService.GetString("Unregistered_FailureStatus"));
                    ScanCommandTitle = _localeService.GetString("Unregistered_RetryButtonText");
                }
            }
            catch (InvalidRegistrationCodeException)
            {
                Status.SetError(_localeService.GetString("Unregistered_InvalidQrCode"));
                ScanCommandTitle = _localeService.GetString("Unregistered_RetryButtonText");
            }
            catch (ErrorResponseException ex)
            {
                _logger.LogError(ex, "ErrorResponseException occurred.");
                // Admin mode shows the server's admin-facing message, otherwise the user-facing
                // one from the same error body.
                var statusMessage = AdminModeEnabled ? ex.Body.AdminMessage : ex.Body.UserMessage;
                Status.SetError(statusMessage);
            }
            catch (TaskCanceledException)
            {
                _logger.LogWarning("TaskCanceledException occurred.");
                Status.SetError(_localeService.GetString("Unregistered_TimeoutError"));
            }
            catch (UnauthorizedException ex)
            {
                _logger.LogWarning(ex, "UnauthorizedException occurred.");
                Status.SetError(_localeService.GetString("Unregistered_GeneralError", ex.ErrorCode));
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "Unhandled exception occurred.");
                Status.SetError(_localeService.GetString("Unregistered_GeneralError", InternalErrorCodes.RegistrationOnScanError));
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Hashes the UTF-8 bytes of the text with SHA-1 to 20 bytes, reads them as five 32-bit
        /// words in the platform's byte order, and XORs the words together.
        /// </summary>
        private string CalculatePin(string data)
        {
            using (SHA1 sha1 = new SHA1CryptoServiceProvider())
            {
                var inputByte = Encoding.UTF8.GetBytes(data);
                var outputByte = sha1.ComputeHash(inputByte);
                var inputArray = new uint[outputByte.Length / 4];
                Buffer.BlockCopy(outputByte, 0, inputArray, 0, outputByte.Length);
                // The XOR result is reduced modulo 10000, so the PIN always has four digits; for
                // example a reduced value of 123 is formatted as "0123".
                var result = inputArray.Aggregate((s, x) => s ^ x) % 10000;
                return result.ToString("0000");
            }
        }

        /// <summary>
        /// Runs when the privacy modal is closed: hides it and records the current build as
        /// confirmed, so the constructor keeps it hidden until the build version changes.
        /// </summary>
        private void OnShowPrivacyModal()
        {
            ShowPrivacyModal = false;

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // The confirmed version is written on the main thread, after this method has
                // returned.
                _serverSettings.PrivacyConfirmVersion = BuildVersion;
            });
        }
    }
}
