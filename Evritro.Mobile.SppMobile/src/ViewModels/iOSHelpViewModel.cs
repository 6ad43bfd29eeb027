/*
 * Backs the iOS help pages that guide a user through a printing profile and then show, copy or
 * reset an app code with its username. The constructor creates the commands, and
 * AddAppCodeInstructionOnly builds one or two iOSHelpItem pages that carry those commands and
 * localized texts. Each time the view appears, GetAppPassword asks the registration service for
 * the code and writes it into the print page. ResetPassword does the same after asking for a new
 * code, and Copy puts that page's code on the clipboard. All of them find the print page at index
 * 0 when ShowAppCodeOnly is true and at index 1 otherwise, so Items must be built with the same
 * flag.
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
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.SppMobile.Models;
using Evritro.Mobile.SppMobile.Templates;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using ILocalize = Evritro.Mobile.SppMobile.Interfaces.ILocalize;
using IMessengerService = Evritro.Mobile.Forms.Core.Interfaces.IMessengerService;
using IRegistrationService = Evritro.Mobile.SppMobile.Interfaces.IRegistrationService;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    /// <summary>
    /// Help view model.
    /// </summary>
    [ViewModel]

    public class iOSHelpViewModel : ViewModelBase
    {
        #region fields

        private readonly ILocalize _localizeService;
        private readonly IRegistrationService _registrationService;
        private readonly IMessengerService _messenger;
        private readonly INavigator _navigator;
        private readonly ILogger _logger;
        private string _welcomeText;
        private ICommand _copyCommand;
        private ICommand _okCommand;
        private ICommand _resetCommand;
        private ICommand _profileCommand;
        private ICommand _settingsCommand;
        /// <summary>
        /// Help pages shown by the view; the constructor leaves it empty, and a caller assigns a
        /// built list, such as the result of AddAppCodeInstructionOnly, before any code indexes it.
        /// </summary>
        private List<iOSHelpItem> _items;
        /// <summary>
        /// Backing field of ShowAppCodeOnly; it decides which Items index holds the print page.
        /// </summary>
        private bool _showShowAppCodeOnly;
        private HelpDataTemplateSelectoriOS _helpDataTemplateSelectoriOS;
        private readonly IDialogService _dialogService;
        private bool _isBusy;
        private int _position;
        private bool _isFirstLaunch;

        #endregion

        #region properties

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
                OnPropertyChanged(nameof(WelcomeText));
            }
        }
        public ICommand CopyCommand
        {
            get
            {
                return _copyCommand;
            }
            set
            {
                if (Equals(_copyCommand, value))
                {
                    return;
                }

                _copyCommand = value;
                OnPropertyChanged(nameof(CopyCommand));
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return _okCommand;
            }
            set
            {
                if (Equals(_okCommand, value))
                {
                    return;
                }

                _okCommand = value;
                OnPropertyChanged(nameof(OkCommand));
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand;
            }
            set
            {
                if (Equals(_resetCommand, value))
                {
                    return;
                }

                _resetCommand = value;
                OnPropertyChanged(nameof(ResetCommand));
            }
        }

        public ICommand ProfileCommand
        {
            get
            {
                return _profileCommand;
            }
            set
            {
                if (Equals(_profileCommand, value))
                {
                    return;
                }

                _profileCommand = value;
                OnPropertyChanged(nameof(ProfileCommand));
            }
        }

        public ICommand SettingsCommand
        {
            get
            {
                return _settingsCommand;
            }
            set
            {
                if (Equals(_settingsCommand, value))
                {
                    return;
                }

                _settingsCommand = value;
                OnPropertyChanged(nameof(SettingsCommand));
            }
        }
        public HelpDataTemplateSelectoriOS HelpDataTemplateSelectoriOS
        {
            get
            {
                return _helpDataTemplateSelectoriOS;
            }
            set
            {
                if (Equals(_helpDataTemplateSelectoriOS, value))
                {
                    return;
                }

                _helpDataTemplateSelectoriOS = value;
                OnPropertyChanged(nameof(HelpDataTemplateSelectoriOS));
            }
        }
        /// <summary>
        /// Each change re-queries the three Command instances so that bound buttons become disabled
        /// while a call runs. The casts require all three to be non-null Command objects, and the
        /// constructor creates them before any method sets IsBusy.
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
                    ((Command)CopyCommand).ChangeCanExecute();
                    ((Command)OkCommand).ChangeCanExecute();
                    ((Command)ResetCommand).ChangeCanExecute();
                }
            }
        }

        public int Position
        {
            get => _position;
            set
            {
                if (_position == value)
                {
                    return;
                }

                _position = value;
                OnPropertyChanged(nameof(Position));
                RaisePropertyChanged(() => Position);
            }
        }

        public bool IsFirstLaunch
        {
            get => _isFirstLaunch;
            set
            {
                if (_isFirstLaunch == value)
                {
                    return;
                }

                _isFirstLaunch = value;
                OnPropertyChanged(nameof(IsFirstLaunch));
            }
        }

        /// <summary>
        /// Must match the appCodeOnly value that was used to build Items: true means the print page
        /// sits at index 0, and false means it sits at index 1 behind the install page.
        /// </summary>
        public bool ShowAppCodeOnly
        {
            get => _showShowAppCodeOnly;
            set
            {
                if (_showShowAppCodeOnly == value)
                {
                    return;
                }

                _showShowAppCodeOnly = value;
                OnPropertyChanged(nameof(ShowAppCodeOnly));
            }
        }

        public List<iOSHelpItem> Items
        {
            get { return _items; }
            set
            {
                if (Equals(_items, value))
                {
                    return;
                }

                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Stores the injected services, sets the localized title and banner, and creates every
        /// command before Items is set to an empty list.
        /// </summary>
        public iOSHelpViewModel(INavigator navigator,
            ILogger<iOSHelpViewModel> logger,
            ILocalize localizeService,
            IMessengerService messengerService,
            IRegistrationService registrationService,
            IDialogService dialogService
        )
        {
            _localizeService = localizeService;
            _navigator = navigator;
            _messenger = messengerService;
            _logger = logger;
            _registrationService = registrationService;
            _dialogService = dialogService;
            Title = localizeService.GetString("AppCode_Title");
            WelcomeText = localizeService.GetString("AppCode_WelcomeBanner");

            // At this point the field still holds its default false, so CopyCommand is created.
            // Its canExecute indexes Items, so evaluating it needs Items to hold the print page at
            // that index, and it has a code only once a fetch has filled it in.
            if (!_showShowAppCodeOnly)
            {
                CopyCommand = new Command(
                    execute: async () =>
                    {
                        await Copy();
                    }, canExecute: () =>
                    {
                        return !string.IsNullOrWhiteSpace(Items[ShowAppCodeOnly ? 0 : 1].Code);
                    });
            }

            // Ok is an async void method, so the command returns before navigation finishes; the
            // IsBusy flag set inside Ok keeps the command disabled in the meantime.
            OkCommand = new Command(
                execute: Ok,
                canExecute: () =>
                {
                    return !IsBusy;
                });

            ResetCommand = new Command(
                execute: async () =>
                {
                    await ResetPassword();
                }, canExecute: () =>
                {
                    return !IsBusy;
                });

            // Opens the registration service's printer instruction address in the platform's
            // preferred browser. This command has no canExecute, so IsBusy never disables it.
            ProfileCommand = new Command(
                execute: async () =>
                {
                    await Browser.OpenAsync(_registrationService.iOSPrinterUrl.ToInstructionUri(), new BrowserLaunchOptions
                    {
                        TitleMode = BrowserTitleMode.Default,
                        LaunchMode = BrowserLaunchMode.SystemPreferred
                    });
                });

            // The app-settings: URI opens this app's page in the iOS Settings app. Like
            // ProfileCommand, this command is never disabled.
            SettingsCommand = new Command(
                execute: async () =>
                {
                    await Launcher.OpenAsync(new System.Uri("app-settings:"));
                });

            Items = new List<iOSHelpItem>();
        }


        /// <summary>
        /// Builds the help pages and returns them without storing them, so the caller assigns the
        /// result to Items. With appCodeOnly false, the install page comes first and the print page
        /// second; with true, only the print page is returned. The commands are read from the
        /// properties at call time, so replacing a command later does not change the returned
        /// items.
        /// </summary>
        public List<iOSHelpItem> AddAppCodeInstructionOnly(bool appCodeOnly)
        {
            var items = new List<iOSHelpItem>();
            if (!appCodeOnly)
            {
                items.Add(new iOSHelpItem()
                {
                    Title = _localizeService.GetString("AppCode_InstallTitle"),
                    Instruction1 = _localizeService.GetString("AppCode_View1Instruction1"),
                    Instruction2 = _localizeService.GetString("AppCode_View1Instruction2"),
                    Instruction3 = _localizeService.GetString("AppCode_View1Instruction3"),
                    Instruction4 = _localizeService.GetString("AppCode_View1Instruction4"),
                    Instruction5 = _localizeService.GetString("AppCode_View1Instruction5"),
                    InstructionImage1 = "ios_profile_download.jpg",
                    InstructionImage2 = "ios_profile_install.jpg",
                    Button1Text = _localizeService.GetString("AppCode_ButtonDownloadProfile"),
                    Button2Text = _localizeService.GetString("AppCode_ButtonInstallProfile"),
                    Button1Command = ProfileCommand,
                    Button2Command = SettingsCommand,
                });
            }
            // The print page carries the reset, copy and OK commands and starts with the
            // registration service's username; GetAppPassword or ResetPassword fills in its Code
            // later.
            items.Add(new iOSHelpItem()
            {
                Title = _localizeService.GetString("AppCode_PrintTitle"),
                Instruction1 = _localizeService.GetString("AppCode_View2Instructions1"),
                Instruction2 = _localizeService.GetString("AppCode_View2Instructions2"),
                Instruction3 = _localizeService.GetString("AppCode_View2Instructions3"),
                Label1 = _localizeService.GetString("AppCode_View2Label1"),
                Label2 = _localizeService.GetString("AppCode_View2Label2"),
                InstructionImage1 = "instructions1.jpg",
                InstructionImage2 = "instructions2.jpg",
                Button1Text = _localizeService.GetString("AppCode_Reset"),
                Button2Text = _localizeService.GetString("AppCode_CopyButtonText"),
                Button3Text = _localizeService.GetString("AppCode_OkButtonText"),
                Button1Command = ResetCommand,
                Button2Command = CopyCommand,
                Button3Command = OkCommand,
                Username = _registrationService.Username,
            });

            // Numbers the pages from 1 in list order: two pages get 1 for install and 2 for print,
            // and a single print page gets 1.
            int pageNumber = 0;
            foreach (var item in items)
            {
                pageNumber++;
                item.PageNumber = pageNumber;
            }
            return items;
        }


        #endregion

        #region overrides

        /// <summary>
        /// Triggered when the view should appear.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first. OnAppearing is async void, so
            // GetAppPassword must catch its own failures, and it does.
            await GetAppPassword();
        }

        /// <summary>
        /// Wraps CopyAppCode in IsBusy and turns any failure into a logged error and a general
        /// error dialog; the finally block clears IsBusy even if the dialog itself throws.
        /// </summary>
        private async Task Copy()
        {
            IsBusy = true;
            try
            {
                await CopyAppCode();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                // string.Format fills any {0} placeholder in the general error text with an empty
                // string, because no error code applies to a clipboard failure.
                await _dialogService.DisplayAlert(
                   _localizeService.GetString("Dialog_Title_Information"),
                   string.Format(_localizeService.GetString("Main_GeneralError"), ""),
                    _localizeService.GetString("Close"));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reads the current code without changing it; ResetPassword follows the same flow but asks
        /// the service to issue a new code.
        /// </summary>
        private async Task GetAppPassword()
        {
            IsBusy = true;
            var error = string.Empty;
            try
            {
                // The index is computed before the await, so changing ShowAppCodeOnly during the
                // call does not move where the result is written.
                var index = ShowAppCodeOnly ? 0 : 1;
                DigestPasswordInfo appCode = await _registrationService.GetAppCodeAsync();
                // When the service reports no PIN, the page keeps its earlier Code and Username
                // and an unavailable message is shown instead.
                if (appCode.PinCodeAvailable)
                {
                    Items[index].Code = appCode.PinCode;
                    Items[index].Username = appCode.Username;
                }
                else
                {
                    error = _localizeService.GetString("PinCode_UnavailableError");
                }
            }
            catch (UnauthorizedException ex)
            {
                // Here the error code is passed to the localizer as an argument, while
                // ResetPassword inserts it with string.Format.
                error = _localizeService.GetString("AppCode_UnauthorizedException", ex.ErrorCode);
            }
            catch (InvalidSiteKeyException ex)
            {
                error = _localizeService.GetString("Main_GeneralError", ex.ErrorCode);
            }
            catch (Exception ex)
            {
                // Any other failure is logged and reported as a general error with the
                // RetrieveAppCodeError code. This includes a failure thrown while writing to Items.
                _logger.LogError(ex, ex.Message);
                error = _localizeService.GetString("Main_GeneralError", InternalErrorCodes.RetrieveAppCodeError);
            }
            finally
            {
                // IsBusy is cleared before the dialog, so the buttons are enabled again while it
                // is open. Only a non-empty error, which means a failure, leads to a dialog.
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
        /// Asks the service for a new code with no confirmation step and writes it to the print
        /// page, using the same index rule as GetAppPassword.
        /// </summary>
        private async Task ResetPassword()
        {
            var error = string.Empty;
            IsBusy = true;
            try
            {
                var index = ShowAppCodeOnly ? 0 : 1;
                DigestPasswordInfo appCode = await _registrationService.ResetAppCodeAsync();
                if (appCode.PinCodeAvailable)
                {
                    Items[index].Code = appCode.PinCode;
                    Items[index].Username = appCode.Username;
                }
                else
                {
                    error = _localizeService.GetString("PinCode_UnavailableError");
                }
            }
            catch (UnauthorizedException ex)
            {
                // Both known service exceptions produce the general error text, with the
                // exception's error code formatted into it.
                error = string.Format(_localizeService.GetString("Main_GeneralError"), ex.ErrorCode);
            }
            catch (InvalidSiteKeyException ex)
            {
                error = string.Format(_localizeService.GetString("Main_GeneralError"), ex.ErrorCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                // Unexpected failures, including an Items index out of range, are logged and
                // reported with the internal RetrieveAppCodeError code, the same code that
                // GetAppPassword uses.
                error = _localizeService.GetString("Main_GeneralError", InternalErrorCodes.RetrieveAppCodeError);
            }
            finally
            {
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
        /// Closes the modal help page. Failures are only logged, and IsBusy keeps Ok, Reset and
        /// Copy disabled until the pop finishes.
        /// </summary>
        private async void Ok()
        {
            IsBusy = true;
            try
            {
                await _navigator.PopModalAsync(true);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
        private async Task CopyAppCode()
        {
            // Copies the Code of the print page, chosen by the same index rule. Copy catches any
            // failure thrown here and shows it.
            await Clipboard.SetTextAsync(Items[ShowAppCodeOnly ? 0 : 1].Code);
        }


        #endregion
    }
}
