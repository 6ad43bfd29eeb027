/*
 * Backs the secure iOS printing instruction page. It shows localized labels and a three-part
 * instruction that names the configured printer, and it fetches the user's app code and username
 * each time the view appears. Fetching and resetting share GetAppPassword, which calls the
 * registration service, writes PinCode and Username, and shows a dialog on failure; setting
 * PinCode also copies the new code to the clipboard. ResetAppCodeAsync asks the user to confirm
 * before a new code is requested. PrintTestResultPage lets the user pick a printer, prints a test
 * page and opens TestPrintResultViewModel with the outcome, or with a no-printer result and a
 * download link.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.ServiceProxy.Exceptions;
using Evritro.Mobile.ServiceProxy.Extensions;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.SppMobile.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using ILocalize = Evritro.Mobile.SppMobile.Interfaces.ILocalize;
using IMessengerService = Evritro.Mobile.Forms.Core.Interfaces.IMessengerService;
using IRegistrationService = Evritro.Mobile.SppMobile.Interfaces.IRegistrationService;
using IAuthenticationController = Evritro.Mobile.SppMobile.Interfaces.IAuthenticationController;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    /// <summary>
    /// Secure iOS Instruction view model.
    /// </summary>
    [ViewModel]
    public class iOSInstructionViewModel : ViewModelBase
    {
        #region fields

        /// <summary>
        /// Source of the printer name that the constructor places into the instruction text.
        /// </summary>
        private readonly IServerSettings _serverSettings;
        private readonly ILocalize _localizeService;
        private readonly IRegistrationService _registrationService;
        private readonly IMessengerService _messenger;
        private readonly INavigator _navigator;
        private readonly ILogger<iOSInstructionViewModel> _logger;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Picks a printer and sends the test print for PrintTestResultPage.
        /// </summary>
        private readonly IPrintTestPageController _printerPageController;
        private readonly IAuthenticationController _authenticationController;
        private string _pinCode;
        private string _userName;
        private ICommand _buttonCommand;
        private ICommand _backCommand;
        private ICommand _resetPasscodeCommand;
        private bool _isBusy;
        private string _printerName;
        private string _imgPath;
        /// <summary>
        /// Three parts for the view, in order: the instruction text before the printer name, the
        /// name itself, and the text after it.
        /// </summary>
        private List<string> _instructionText;
        private bool _showPrintButton;
        private bool _showResetButton;
        private string _printButtonText;
        private string _resetPasscodeButtonText;
        private string _pageTitle;
        private string _pageSubTitle;
        private string _copyLabel;
        private string _usernameLabel;
        private string _passcodeLabel;
        private bool _showAppCodeResetButton;

        #endregion

        #region properties

        public ICommand ButtonCommand
        {
            get
            {
                return _buttonCommand;
            }
            set
            {
                if (Equals(_buttonCommand, value))
                {
                    return;
                }

                _buttonCommand = value;
                OnPropertyChanged(nameof(ButtonCommand));
            }
        }

        public ICommand BackCommand
        {
            get
            {
                return _backCommand;
            }
            set
            {
                if (Equals(_backCommand, value))
                {
                    return;
                }

                _backCommand = value;
                OnPropertyChanged(nameof(BackCommand));
            }
        }

        public ICommand ResetPasscodeCommand
        {
            get
            {
                return _resetPasscodeCommand;
            }
            set
            {
                if (Equals(_resetPasscodeCommand, value))
                {
                    return;
                }

                _resetPasscodeCommand = value;
                OnPropertyChanged(nameof(ResetPasscodeCommand));
            }
        }

        public string ImgPath
        {
            get { return _imgPath; }
            set
            {
                if (string.Equals(_imgPath, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _imgPath = value;
                OnPropertyChanged(nameof(ImgPath));
            }
        }

        public List<string> InstructionText
        {
            get { return _instructionText; }
            set
            {
                if (Equals(_instructionText, value))
                {
                    return;
                }

                _instructionText = value;
                OnPropertyChanged(nameof(InstructionText));
            }
        }

        public bool ShowPrintButton
        {
            get => _showPrintButton;
            set
            {
                if (_showPrintButton == value)
                {
                    return;
                }

                _showPrintButton = value;
                OnPropertyChanged(nameof(ShowPrintButton));
            }
        }

        public bool ShowResetButton
        {
            get => _showResetButton;
            set
            {
                if (_showResetButton == value)
                {
                    return;
                }

                _showResetButton = value;
                OnPropertyChanged(nameof(ShowResetButton));
            }
        }

        public string PrintButtonText
        {
            get { return _printButtonText; }
            set
            {
                if (string.Equals(_printButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _printButtonText = value;
                OnPropertyChanged(nameof(PrintButtonText));
            }
        }

        public string ResetPasscodeButtonText
        {
            get { return _resetPasscodeButtonText; }
            set
            {
                if (string.Equals(_resetPasscodeButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _resetPasscodeButtonText = value;
                OnPropertyChanged(nameof(ResetPasscodeButtonText));
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        public string PageSubTitle
        {
            get { return _pageSubTitle; }
            set
            {
                if (string.Equals(_pageSubTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _pageSubTitle = value;
                OnPropertyChanged(nameof(PageSubTitle));
            }
        }

        public string CopyLabel
        {
            get { return _copyLabel; }
            set
            {
                if (string.Equals(_copyLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                _copyLabel = value;
                OnPropertyChanged(nameof(CopyLabel));
            }
        }

        public string UsernameLabel
        {
            get { return _usernameLabel; }
            set
            {
                if (string.Equals(_usernameLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                _usernameLabel = value;
                OnPropertyChanged(nameof(UsernameLabel));
            }
        }

        public string PasscodeLabel
        {
            get { return _passcodeLabel; }
            set
            {
                if (string.Equals(_passcodeLabel, value, StringComparison.Ordinal))
                {
                    return;
                }
                _passcodeLabel = value;
                OnPropertyChanged(nameof(PasscodeLabel));
            }
        }

        public bool ShowAppCodeResetButton
        {
            get => _showAppCodeResetButton;
            set
            {
                if (_showAppCodeResetButton == value)
                {
                    return;
                }

                _showAppCodeResetButton = value;
                OnPropertyChanged(nameof(ShowAppCodeResetButton));
            }
        }

        #endregion

        #region overrides
        /// <summary>
        /// Triggered when the view should appear.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            // Fetches the code on every appearance. OnAppearing is async void, so it relies on
            // GetAppPassword catching and reporting its own failures.
            await GetAppPassword();
        }

        /// <summary>
        /// Each new value is also written to the clipboard. The SetTextAsync task is not awaited,
        /// so the setter returns before the copy completes and a copy failure is not observed here.
        /// Setting the same string again skips both the copy and the notification.
        /// </summary>
        public string PinCode
        {

            get { return _pinCode; }
            set
            {
                if (string.Equals(_pinCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _pinCode = value;
                Clipboard.SetTextAsync(_pinCode);
                OnPropertyChanged(nameof(PinCode));
            }
        }

        public string Username
        {
            get { return _userName; }
            set
            {
                if (string.Equals(_userName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _userName = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        /// <summary>
        /// A change re-queries all three commands, whose canExecute is CanExecute, so print, reset
        /// and back are disabled together while a code call runs. The casts need all three to be
        /// Command objects, which the constructor creates before any method sets IsBusy.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged(nameof(IsBusy));
                    ((Command)ButtonCommand).ChangeCanExecute();
                    ((Command)ResetPasscodeCommand).ChangeCanExecute();
                    ((Command)BackCommand).ChangeCanExecute();
                    RaisePropertyChanged(() => IsBusy);
                }
            }
        }

        /// <summary>
        /// Shows an OK/Cancel dialog with the reset message as its title. Only OK, which returns
        /// true, leads to a reset; Cancel leaves the current code and username in place.
        /// </summary>
        private async Task ResetAppCodeAsync()
        {
            bool result = await _dialogService.DisplayAlert(
                _localizeService.GetString("Dialog_Meg_ResetAppCode"),
                "",
                _localizeService.GetString("OK"),
                _localizeService.GetString("Cancel"));
            if (result)
            {
                await GetAppPassword(reset: true);
            }
        }

        /// <summary>
        /// Shared by appearance, with reset false, and by a confirmed reset, with reset true. Both
        /// paths handle the reply and errors in the same way.
        /// </summary>
        private async Task GetAppPassword(bool reset = false)
        {
            var error = string.Empty;
            try
            {
                // IsBusy is set inside the try block, so the finally block clears it even when the
                // service call throws.
                IsBusy = true;
                DigestPasswordInfo appCode;
                if (reset)
                {
                    appCode = await _registrationService.ResetAppCodeAsync();
                }
                else
                {
                    appCode = await _registrationService.GetAppCodeAsync();
                }

                // A successful reply sets PinCode first, which also puts the code on the
                // clipboard, and then sets Username. A reply without a PIN keeps the earlier
                // values and shows the unavailable message.
                if (appCode.PinCodeAvailable)
                {
                    PinCode = appCode.PinCode;
                    Username = appCode.Username;
                }
                else
                {
                    error = _localizeService.GetString("PinCode_UnavailableError");
                }
            }
            catch (UnauthorizedException ex)
            {
                // Both known service exceptions carry an error code, which string.Format inserts
                // into the general error text.
                error = string.Format(_localizeService.GetString("Main_GeneralError"), ex.ErrorCode);
            }
            catch (InvalidSiteKeyException ex)
            {
                error = string.Format(_localizeService.GetString("Main_GeneralError"), ex.ErrorCode);
            }
            catch (Exception ex)
            {
                // Any other failure is logged and reported as a general error with the
                // RetrieveAppCodeError code.
                _logger.LogError(ex, ex.Message);
                error = _localizeService
                    .GetString("Main_GeneralError", InternalErrorCodes.RetrieveAppCodeError);
            }
            finally
            {
                // IsBusy is cleared before the dialog, so the buttons are usable again while it is
                // open; only a non-empty error leads to a dialog.
                IsBusy = false;
                if (error != string.Empty)
                {
                    await _dialogService.DisplayAlert(
                        _localizeService.GetString("Dialog_Title_Information"),
                        error,
                        _localizeService.GetString("Close"));
                }
            }
        }

        /// <summary>
        /// Stores the services and creates the three commands, then fills every label and the
        /// instruction from localized strings. The page starts with the app code reset button
        /// shown.
        /// </summary>
        public iOSInstructionViewModel(
            INavigator navigator,
            IServerSettings serverSettings,
            IMessengerService messenger,
            ILocalize localizeService,
            IRegistrationService registrationService,
            ILogger<iOSInstructionViewModel> logger,
            IDialogService dialogService,
            IPrintTestPageController printerPageController,
            IAuthenticationController authenticationController)
        {
            _navigator = navigator;
            _serverSettings = serverSettings;
            _messenger = messenger;
            _logger = logger;
            _localizeService = localizeService;
            _registrationService = registrationService;
            _dialogService = dialogService;
            _printerPageController = printerPageController;
            _printerName = _serverSettings.PrinterName;
            _authenticationController = authenticationController;

            ButtonCommand = new Command(
                async () => await PrintTestResultPage(),
                CanExecute);

            // Reset goes through a confirmation dialog first, while the help page's reset command
            // asks for a new code straight away.
            ResetPasscodeCommand = new Command(
                execute: async () =>
                {
                    await ResetAppCodeAsync();
                },
                canExecute: () => CanExecute());

            BackCommand = new Command(
                execute: async () =>
                {
                    await Back();
                }, canExecute: () =>
                {
                    return CanExecute();
                });

            UsernameLabel = _localizeService.GetString("AppCode_Username");
            PasscodeLabel = localizeService.GetString("AppCode_AppCode");
            PageTitle = _localizeService.GetString("AppCode_PrintTitle");
            PageSubTitle = _localizeService.GetString("AppCode_InstallTitle");
            // PasscodeLabel is set two lines above and is passed to string.Format as the copy
            // text's first argument, so this line must come after it.
            CopyLabel = string.Format(_localizeService.GetString("AppCode_CopyButtonText"), PasscodeLabel);
            PrintButtonText = _localizeService.GetString("TestPrint_PrintButtonText");
            ResetPasscodeButtonText = _localizeService.GetString("AppCode_Reset");
            ImgPath = "secure_printer.png";
            // The localized instruction must contain at least one '|'. For example, 'Select | to
            // print' splits into 'Select ' and ' to print'; with no '|' in the string,
            // instructionText[1] throws during construction.
            var instructionText = _localizeService.GetString("AppCode_View1Instruction1").Split(new char[] { '|' });
            // The printer name is read from server settings when the view model is built and
            // placed between the first two parts. Any parts after the second one are not shown.
            InstructionText = new List<string>()
            {
                instructionText[0],
                _serverSettings.PrinterName,
                instructionText[1]
            };
            ShowAppCodeResetButton = true;
        }

        /// <summary>
        /// The single gate for all three commands, so they are enabled and disabled together.
        /// </summary>
        private bool CanExecute()
        {
            return !IsBusy;
        }

        /// <summary>
        /// Returns to the previous page through the navigator; this method does not catch failures
        /// or change IsBusy.
        /// </summary>
        private async Task Back()
        {
            await _navigator.PopAsync(true);
        }

        private async Task PrintTestResultPage()
        {
            try
            {
                // The coordinates passed to the controller are the main page's horizontal centre
                // and a point 80 units above its bottom edge. For a page 390 wide and 844 high,
                // they are 195 and 764.
                var printerSelected = await _printerPageController.SelectPrinterAsync(
                    Application.Current.MainPage.Width / 2,
                    Application.Current.MainPage.Height - 80);

                // A true result means a printer was chosen. The test page is then printed, and its
                // bool outcome is passed to the result page.
                if (printerSelected)
                {
                    var uiPrintInteractionCoInteractionResult = await _printerPageController
                        .PrintToPrinterAsync("Test Page");

                    await _navigator.PushAsync<TestPrintResultViewModel>(mode =>
                    {
                        // The same outcome is passed twice: IsSuccessful gets Success or Failed,
                        // and PrintSuccess gets the raw bool.
                        mode.IsSuccessful = uiPrintInteractionCoInteractionResult ? PrintResult.Success : PrintResult.Failed;
                        mode.PrintSuccess = uiPrintInteractionCoInteractionResult;
                    }, true);
                }
                else
                {
                    // On pages wider than 750 units, the user is asked first and the code
                    // continues only on More info. Narrower pages skip the dialog and go straight
                    // to the result page; for example, a width of 1024 shows the dialog and a
                    // width of 390 does not.
                    var displayMoreInfo = Application.Current.MainPage.Width > 750
                        ? await _dialogService.DisplayAlert(
                            _localizeService.GetString("Dialog_Meg_CantFindPrinter"),
                            "",
                            _localizeService.GetString("MoreInfo"),
                            _localizeService.GetString("Close"))
                        : true;
                    if (displayMoreInfo)
                    {
                        // The no-printer result carries the same printer instruction URI that the
                        // help page's profile button opens.
                        await _navigator.PushAsync<TestPrintResultViewModel>(mode =>
                        {
                            mode.IsSuccessful = PrintResult.NoPrinterFound;
                            mode.PrintSuccess = false;
                            mode.DownloadLink = _registrationService.iOSPrinterUrl.ToInstructionUri();
                        }, true);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);

                // Any failure from picking a printer, printing or navigating ends here with a
                // logged error and a general error dialog.
                await _dialogService.DisplayAlert(
                    _localizeService.GetString("Dialog_Title_Information"),
                    _localizeService.GetString("Main_GeneralError"),
                    _localizeService.GetString("Close"));
            }
        }

        /// <summary>
        /// Adds nothing to the base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
        }
        #endregion
    }
}
