/*
 * Backs the privacy notice screen. Four text properties fetch localized strings by key, and two
 * commands drive the page's actions. Running CloseModalCommand marks the view model busy and waits
 * briefly. It then stores BuildVersion as the server settings' privacy confirmation version and
 * navigates to MainViewModel or UnregisteredViewModel, depending on registration. HyperlinkCommand
 * opens the branding's privacy URL in the browser, and the bindable properties notify only when
 * their value changes.
 */
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Extensions;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile.Interfaces;
using Microsoft.Maui.ApplicationModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Command = Microsoft.Maui.Controls.Command;
using Microsoft.Maui;

namespace Evritro.Mobile.SppMobile.ViewModels;

[ViewModel]
public class PrivacyViewModel : ViewModelBase
{
    private readonly INavigator _navigator;
    private readonly IMessengerService _messenger;
    private readonly ILogger<PrivacyViewModel> _logger;
    private readonly IApplicationSettings _settings;
    private readonly ILocalize _localeService;
    private readonly IBranding _brandingService;
    private readonly IServerSettings _serverSettings;
    private readonly IRegistrationService _registrationService;
    /// <summary>
    /// Backing field for ShowPrivacyModal; nothing in this class sets the property, so it stays
    /// false unless a binding or caller writes it.
    /// </summary>
    private bool _showPrivacyModal;
    private bool _isBusy;
    private ICommand? _closeModalCommand;
    private ICommand? _hyperlinkCommand;

    public PrivacyViewModel(INavigator navigator,                            
                            IMessengerService messenger,
                            ILogger<PrivacyViewModel> logger,
                            IApplicationSettings settings,
                            ILocalize localeService,
                            IBranding brandingService,
                            IServerSettings serverSettings,
                            IRegistrationService registrationService)
    {
        _navigator = navigator;
        _messenger = messenger;
        _logger = logger;
        _localeService = localeService;
        _brandingService = brandingService;
        _settings = settings;
        _serverSettings = serverSettings;
        _registrationService = registrationService;
        _isBusy = false;
        // The command bound as CloseModalCommand runs OnShowPrivacyModal, which records the
        // confirmation and navigates away.
        CloseModalCommand = new AsyncCommand(OnShowPrivacyModal);
        HyperlinkCommand = new Command(OnHyperlinkClicked);

        _logger.LogDebug($"Currently, admin mode is {_settings.AdminModeEnabled}");
    }

    /// <summary>
    /// Each get calls GetString again; no value is cached here.
    /// </summary>
    public string MainMessage
    {
        get => _localeService.GetString("PrivacyText");
    }

    public string MoreInfoMessage
    {
        get => _localeService.GetString("PrivacyText1");
    }

    public string PrivacyLinkText
    {
        get => _localeService.GetString("PrivacyStatementText");
    }

    public string BrandingText
    {
        get => _localeService.GetString("BrandingText");
    }

    public bool ShowPrivacyModal
    {
        get => _showPrivacyModal;
        set 
        { 
            // An unchanged value returns early and skips both notifications; a real change is
            // announced through both base-class notification helpers.
            if (_showPrivacyModal == value)
                return; 
            
            _showPrivacyModal = value;
            OnPropertyChanged();
            RaisePropertyChanged(() => ShowPrivacyModal);
        }
    }

    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            if (_isBusy == value)
                return;
            _isBusy = value;
            OnPropertyChanged();
            RaisePropertyChanged(() => IsBusy);
        }
    }

    public ICommand? CloseModalCommand
    {
        get => _closeModalCommand;
        set
        {
            if (Equals(_closeModalCommand, value))
                return;
            _closeModalCommand = value;
            OnPropertyChanged();
        }
    }

    public ICommand? HyperlinkCommand
    {
        get => _hyperlinkCommand;
        set
        {
            if (Equals(_hyperlinkCommand, value))
                return;
            _hyperlinkCommand = value;
            OnPropertyChanged();
        }
    }

    private async Task OnShowPrivacyModal()
    {
        try
        {
            // IsBusy is set before the delay and cleared in finally, so it returns to false even
            // if NavigateTo throws.
            IsBusy = true;
            // Yields for 100 ms after IsBusy turns true, before NavigateTo is called.
            await Task.Delay(100);
            NavigateTo();
        }
        finally
        {
            IsBusy = false;
        }
    }

    private void NavigateTo()
    {
        // Both storing the version and starting navigation go through the main-thread dispatcher,
        // because navigation drives the UI.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // The version is stored before either branch runs, so the confirmation is recorded
            // whether or not the user is registered.
            _serverSettings.PrivacyConfirmVersion = BuildVersion;
            if (_registrationService.IsRegistered)
            {
                // Both branches pass true and null to StartNavigation; only the target view model
                // differs.
                _navigator.StartNavigation<MainViewModel>(true, null); 
            }
            else
            {
                _navigator.StartNavigation<UnregisteredViewModel>(true, null); 
            }
        });
    }

    /// <summary>
    /// Opens the branding service's PrivacyUrl using the system-preferred browser launch mode and
    /// the default title handling.
    /// </summary>
    void OnHyperlinkClicked() =>
        Browser.OpenAsync(_brandingService.PrivacyUrl, new BrowserLaunchOptions()
        {
            LaunchMode = BrowserLaunchMode.SystemPreferred,
            TitleMode = BrowserTitleMode.Default,
        });
}
