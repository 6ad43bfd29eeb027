/*
 * Backs a modal settings page with localized labels and one admin-mode switch. AdminModeEnabled
 * keeps no field of its own; it reads and writes IApplicationSettings directly, so the stored
 * setting is the single source of truth. DoneCommand only pops the modal, because there is nothing
 * held back to save.
 */
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.SppMobile.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    [ViewModel]
    public class SettingsViewModel : ViewModelBase
    {
        private readonly INavigator _navigator;
        private readonly ILogger _logger;
        private readonly ILocalize _stringService;
        /// <summary>
        /// Store behind AdminModeEnabled; this view model never caches its value.
        /// </summary>
        private readonly IApplicationSettings _settings;

        private string _adminModeTitle;

        public string AdminModeTitle
        {
            get { return _adminModeTitle; }
            set
            {
                // The two-argument string.Equals makes null equal to null, so an unchanged or
                // still-null label raises nothing.
                if (string.Equals(_adminModeTitle, value))
                    return;

                _adminModeTitle = value;
                OnPropertyChanged();
            }
        }

        private string _adminModeNote;
        public string AdminModeNote
        {
            get => _adminModeNote;
            set
            {
                if (string.Equals(_adminModeNote, value)) return;
                _adminModeNote = value;
                OnPropertyChanged();
            }
        }

        private string _adminModeSwitchTitle;
        public string AdminModeSwitchTitle
        {
            get => _adminModeSwitchTitle;
            set
            {
                if (string.Equals(_adminModeSwitchTitle, value)) return;
                _adminModeSwitchTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Settable and notifying, so a command assigned later still reaches the bindings.
        /// </summary>
        private ICommand _doneCommand;
        public ICommand DoneCommand
        {
            get => _doneCommand;
            set
            {
                if (_doneCommand == value) return;
                _doneCommand = value;
                OnPropertyChanged();
            }
        }

        private string _doneCommandTitle;
        public string DoneCommandTitle
        {
            get => _doneCommandTitle;
            set
            {
                if (string.Equals(_doneCommandTitle, value)) return;
                _doneCommandTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Compares through its own getter, so an unchanged toggle neither writes to settings nor
        /// notifies. Example: settings hold true and the switch sends true, so the setter returns
        /// early.
        /// </summary>
        public bool AdminModeEnabled
        {
            get => _settings.AdminModeEnabled;
            set
            {
                if (AdminModeEnabled == value) return;
                _settings.AdminModeEnabled = value;
                OnPropertyChanged();
            }
        }

        bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged();
                }
            }
        }

        public SettingsViewModel(INavigator navigator, ILogger<SettingsViewModel> logger, ILocalize stringService, IApplicationSettings settings)
        {
            _navigator = navigator;
            _logger = logger;
            _stringService = stringService;
            _settings = settings;
            
            // The async lambda means Execute returns before the pop completes.
            DoneCommand = new Command(async () => await OnDone());

            // All labels are fetched once by resource key; this class does not refresh them later.
            Title = _stringService.GetString("Settings_Title");
            AdminModeTitle = _stringService.GetString("Settings_AdminMode");
            AdminModeNote = _stringService.GetString("Settings_AdminNote");
            AdminModeSwitchTitle = _stringService.GetString("Settings_AdminModeSwitch");
            DoneCommandTitle = _stringService.GetString("Settings_DoneButtonText");
        }

        /// <summary>
        /// Any admin-mode change was already written to settings when the switch moved, so this
        /// only closes the modal.
        /// </summary>
        async Task OnDone()
        {
            await _navigator.PopModalAsync();
        }
    }
}
