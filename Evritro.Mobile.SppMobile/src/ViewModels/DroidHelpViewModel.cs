/*
 * Builds the text of a help modal once, in the constructor, from localized strings and the
 * branding's application name. It exposes that text through properties that raise a change
 * notification only when the new value differs. The OK command pops the current modal through the
 * navigator. IsBusy ties the command to its own progress: each change to IsBusy makes the command
 * re-check whether it can run, so the button is unavailable while a pop is under way. A failed pop
 * is logged and not rethrown.
 */
using System;
using System.Windows.Input;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.SppMobile.Interfaces;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    /// <summary>
    /// First-run help screen. It shows localized text and a button that closes the modal.
    /// </summary>
    [ViewModel]
    public class DroidHelpViewModel : ViewModelBase
    {
        private readonly IMessengerService _messenger;
        private readonly INavigator _navigator;
        private readonly ILogger _logger;
        /// <summary>
        /// Read only in the constructor, to put ApplicationName into the welcome banner.
        /// </summary>
        private readonly IBranding _brandingService;
        /// <summary>
        /// Starts false, so the OK command can run as soon as the view model exists.
        /// </summary>
        private bool _isBusy;
        private string _okButtonText;
        private string _instructions1;
        private string _instructions2;
        private string _instructions3;
        private string _welcomeText;
        private ICommand _okCommand;
        private bool _isFirstLaunch;

        public string OkButtonText
        {
            get => _okButtonText;
            set
            {
                // The comparison is ordinal, so text that differs only in case still counts as a
                // change and is raised. Assigning null over null raises nothing.
                if (string.Equals(_okButtonText, value, StringComparison.Ordinal)) return;
                _okButtonText = value;
                OnPropertyChanged(nameof(OkButtonText));
            }
        }

        public string Instructions1
        {
            get => _instructions1;
            set
            {
                if (string.Equals(_instructions1, value, StringComparison.Ordinal)) return;
                _instructions1 = value;
                OnPropertyChanged(nameof(Instructions1));
            }
        }

        public string Instructions2
        {
            get => _instructions2;
            set
            {
                if (string.Equals(_instructions2, value, StringComparison.Ordinal)) return;
                _instructions2 = value;
                OnPropertyChanged(nameof(Instructions2));
            }
        }
        
        public string Instructions3
        {
            get => _instructions3;
            set
            {
                if (string.Equals(_instructions3, value, StringComparison.Ordinal)) return;
                _instructions3 = value;
                OnPropertyChanged(nameof(Instructions3));
            }
        }

        public string WelcomeText
        {
            get => _welcomeText;
            set
            {
                if (string.Equals(_welcomeText, value, StringComparison.Ordinal)) return;
                _welcomeText = value;
                OnPropertyChanged(nameof(WelcomeText));
            }
        }
        
        public ICommand OkCommand
        {
            get => _okCommand;
            set
            {
                if (Equals(_okCommand, value)) return;
                _okCommand = value;
                OnPropertyChanged(nameof(OkCommand));
            }
        }
        
        /// <summary>
        /// Instructions3 is never assigned here, so it stays null unless set from outside.
        /// </summary>
        public DroidHelpViewModel(
            INavigator navigator,
            ILogger<DroidHelpViewModel> logger,
            ILocalize localizeService,
            IMessengerService messengerService, IBranding brandingService)
        {
            _navigator = navigator;
            _messenger = messengerService;
            _logger = logger;
            _brandingService = brandingService;
            
            Title = localizeService.GetString("DroidHelp_Title");
            OkButtonText = localizeService.GetString("DroidHelp_OkButtonText");
            Instructions1 = localizeService.GetString("DroidHelp_Instructions1");
            Instructions2 = localizeService.GetString("DroidHelp_Instructions2");
            // The localized banner must hold a {0} placeholder for the application name. A
            // malformed format string throws a FormatException while the view model is being
            // built.
            WelcomeText = string.Format(localizeService.GetString("DroidHelp_WelcomeBanner"),
                _brandingService.ApplicationName);
            
            // The OK button is disabled while IsBusy is true, so repeated taps don't pop the modal
            // twice.
            OkCommand = new Command(Ok, () => !IsBusy);
        }

        /// <summary>
        /// The setter casts OkCommand to Command, so OkCommand must already hold the Command
        /// created in the constructor whenever IsBusy changes. The constructor assigns it last, and
        /// no code here changes IsBusy before that.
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
                    ((Command) OkCommand).ChangeCanExecute();
                }
            }
        }

        public bool IsFirstLaunch
        {
            get => _isFirstLaunch;
            set
            {
                if (_isFirstLaunch == value) return;
                _isFirstLaunch = value;
                OnPropertyChanged(nameof(IsFirstLaunch));
            }
        }

        /// <summary>
        /// As an async void method, its completion and failures can't be observed by whoever runs
        /// the command. The catch is therefore the only place a failed pop is handled.
        /// </summary>
        private async void Ok()
        {
            // Set before the await, so the command is unavailable from the first tap until the pop
            // has finished or failed.
            IsBusy = true;
            try
            {
             // The returned task is awaited, so its exceptions reach the catch below, and IsBusy
             // is reset only after the pop finishes.
             await _navigator.PopModalAsync(true);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
            }
            finally
            {
                // Runs after both success and failure, so a failed pop leaves the button usable
                // again instead of stuck disabled.
                IsBusy = false;                
            }
        }
    }
}
