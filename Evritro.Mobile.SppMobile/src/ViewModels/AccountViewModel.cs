/*
 * Keeps the billing-account picker state for a page: the list shown in the modal, the confirmed
 * active account, busy flags and a localized error text. Opening the modal loads accounts through
 * GetAccounts, which asks the data service, puts the active account first via MergeAccounts and
 * marks it selected. Picking an item asks the service to switch accounts and rolls back on a null
 * answer. A loaded list is reused for one minute before the next open fetches again. Loading and
 * refreshing are skipped while billing accounts are disabled, and subclasses can override the
 * load, refresh and select steps or react through AfterAccountListUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Evritro.BillingAccounts.Models;
using Evritro.Mobile.Forms.Core.ViewModels;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile.Extensions;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Models;
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService;
using Xamarin.CommunityToolkit.ObjectModel;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile.ViewModels
{
    public abstract class AccountViewModel : ViewModelBase
    {
        private readonly ILocalize _stringService;
        private readonly IMobileDataService _mobileDataService;
        /// <summary>
        /// Expiry time of the cached list. It starts at construction time, so the first open loads.
        /// A successful load moves it one minute ahead; a failed one leaves it unchanged, so the
        /// next open retries.
        /// </summary>
        private DateTimeOffset _accountInfoUpdatedAt = DateTimeOffset.Now;
        private bool _showAccountModal;
        private AccountModal _accountModalValue;
        private string _accountError;
        private bool _billingAccountEnabled;
        private UserAccount _activeAccount;
        private bool _isProcessing;
        private bool _isRefreshingAccounts;
        private bool _isLoadingAccounts;
        private ICommand _showAccountsCommand;
        private ICommand _closeAccountsCommand;
        private ICommand _itemSelectedCommand;
        private ICommand _refreshAccountCommand;


        public ICommand ShowAccountsCommand
        {
            get => _showAccountsCommand;
            set
            {
                if (Equals(_showAccountsCommand, value)) return;
                _showAccountsCommand = value;
                OnPropertyChanged(nameof(ShowAccountsCommand));
            }
        }

        public ICommand CloseAccountsCommand
        {
            get => _closeAccountsCommand;
            set
            {
                if (Equals(_closeAccountsCommand, value)) return;
                _closeAccountsCommand = value;
                OnPropertyChanged(nameof(CloseAccountsCommand));
            }
        }

        public ICommand ItemSelectedCommand
        {
            get => _itemSelectedCommand;
            set
            {
                if (Equals(_itemSelectedCommand, value)) return;
                _itemSelectedCommand = value;
                OnPropertyChanged(nameof(ItemSelectedCommand));
            }
        }

        public ICommand RefreshAccountCommand
        {
            get => _refreshAccountCommand;
            set
            {
                if (Equals(_refreshAccountCommand, value)) return;
                _refreshAccountCommand = value;
                OnPropertyChanged(nameof(RefreshAccountCommand));
            }
        }

        public bool ShowAccountModal
        {
            get => _showAccountModal;
            set
            {
                if (_showAccountModal == value) return;
                _showAccountModal = value;
                OnPropertyChanged(nameof(ShowAccountModal));
                RaisePropertyChanged(() => ShowAccountModal);
            }
        }

        public bool BillingAccountEnabled
        {
            get => _billingAccountEnabled;
            set
            {
                if (_billingAccountEnabled == value) return;
                _billingAccountEnabled = value;
                // HasAccounts depends on this flag, so bound views are told to re-read it too.
                OnPropertyChanged(nameof(HasAccounts));
                OnPropertyChanged(nameof(BillingAccountEnabled));
                RaisePropertyChanged(() => BillingAccountEnabled);
            }
        }

        /// <summary>
        /// True only when billing accounts are enabled and the modal holds a non-empty list; a null
        /// modal or null list counts as no accounts.
        /// </summary>
        public bool HasAccounts
        {
            get
            {
                if (BillingAccountEnabled)
                {
                    return _accountModalValue?.Accounts?.Any() == true;
                }
                return false;
            }
        }

        public string AccountError
        {
            get => _accountError;
            set
            {
                if (string.Equals(_accountError, value, StringComparison.Ordinal)) return;
                _accountError = value;
                OnPropertyChanged(nameof(AccountError));
                RaisePropertyChanged(() => AccountError);
            }
        }

        public UserAccount ActiveAccount
        {
            get => _activeAccount;
            set
            {
                if (Equals(_activeAccount, value)) return;
                _activeAccount = value;
                OnPropertyChanged(nameof(ActiveAccount));
                RaisePropertyChanged(() => ActiveAccount);
            }
        }

        public AccountModal AccountModalValue
        {
            get => _accountModalValue;
            set
            {
                if (Equals(_accountModalValue, value)) return;
                _accountModalValue = value;
                // HasAccounts is derived from the list held here, so it is announced along with
                // the value itself.
                OnPropertyChanged(nameof(HasAccounts));
                OnPropertyChanged(nameof(AccountModalValue));
                RaisePropertyChanged(() => AccountModalValue);
                RaisePropertyChanged(() => HasAccounts);
            }
        }

        public bool IsProcessing
        {
            get => _isProcessing;
            set
            {

                if (_isProcessing != value)
                {
                    _isProcessing = value;
                    OnPropertyChanged(nameof(IsProcessing));
                    RaisePropertyChanged(() => IsProcessing);
                }
            }
        }

        public bool IsRefreshingAccounts
        {
            get => _isRefreshingAccounts;
            set
            {
                if (_isRefreshingAccounts == value) return;
                _isRefreshingAccounts = value;
                OnPropertyChanged(nameof(IsRefreshingAccounts));
                RaisePropertyChanged(() => IsRefreshingAccounts);
            }
        }

        public bool IsLoadingAccounts
        {
            get => _isLoadingAccounts;
            set
            {
                if (_isLoadingAccounts == value) return;
                _isLoadingAccounts = value;
                OnPropertyChanged(nameof(IsLoadingAccounts));
                RaisePropertyChanged(() => IsLoadingAccounts);
            }
        }

        public AccountViewModel(IServerSettings serverSettings, IMobileDataService mobileDataService, ILocalize stringService)
        {
            _mobileDataService = mobileDataService;
            _stringService = stringService;
            // Load, refresh and select run as async commands; closing only hides the modal, so a
            // plain command suffices.
            ShowAccountsCommand = new AsyncCommand(OnShowAccounts);
            CloseAccountsCommand = new Command(OnCloseAccounts);
            RefreshAccountCommand = new AsyncCommand(RefreshAccount);
            ItemSelectedCommand = new AsyncCommand<UserAccount>(OnItemSelected);
            // Starts as empty text rather than null, matching what GetAccounts writes when it
            // clears the error.
            AccountError = "";
            BillingAccountEnabled = serverSettings.BillingAccountEnabled;
        }

        /// <summary>
        /// Runs when the modal opens. It differs from RefreshAccount only in which busy flag it
        /// raises, so views can tell an initial load from a refresh.
        /// </summary>
        protected virtual async Task LoadAccounts()
        {
            if (BillingAccountEnabled == false)
            {
                return;
            }

            IsLoadingAccounts = true;
            await GetAccounts();
            IsLoadingAccounts = false;
        }

        protected virtual async Task RefreshAccount()
        {
            if (BillingAccountEnabled == false)
            {
                return;
            }

            IsRefreshingAccounts = true;
            await GetAccounts();
            IsRefreshingAccounts = false;
        }

        /// <summary>
        /// Ids are compared, so picking the account that is already active sends no request and
        /// only closes the modal. The local value changes before the call so the view shows the
        /// choice at once. A null reply restores the previous account and shows the general error;
        /// otherwise the list's Selected marks move to the new account.
        /// </summary>
        protected virtual async Task OnItemSelected(UserAccount selectedItem)
        {
            IsProcessing = true;
            if (ActiveAccount?.Id != selectedItem.Id)
            {
                var previousAccount = this.ActiveAccount;
                this.ActiveAccount = selectedItem;
                var setAccountRequest = new ChangeActiveAccountRequest
                {
                    AccountId = this.ActiveAccount?.Id ?? Guid.Empty,
                };
                // The service answers null when the change failed; the confirmed account stays.
                if (await _mobileDataService.SetActiveAccountsAsync(setAccountRequest) == null)
                {
                    this.ActiveAccount = previousAccount;
                    AccountError = _stringService.GetString("Main_GeneralError");
                }
                else
                {
                    ResetAccountListSelection(selectedItem);
                }
            }

            // Wraps the same list in a new AccountModal object, so the setter is reached with a
            // different instance. It then closes the modal and clears the busy flag whichever
            // branch ran.
            this.AccountModalValue = new AccountModal { Accounts = _accountModalValue.Accounts };
            ShowAccountModal = false;
            IsProcessing = false;
        }

        /// <summary>
        /// Hook called after every GetAccounts attempt, success or failure; it does nothing here.
        /// </summary>
        protected virtual void AfterAccountListUpdate()
        {
        }

        /// <summary>
        /// Shows the modal first, then loads only if the cached list has expired.
        /// </summary>
        private async Task OnShowAccounts()
        {
            ShowAccountModal = true;

            // Example: a load finishing at 10:00 sets the expiry to 10:01. Opening at 10:00:30
            // reuses the list, and opening at 10:01:05 fetches again.
            if (_accountInfoUpdatedAt < DateTimeOffset.Now)
            {
                await LoadAccounts();
            }
        }

        private void OnCloseAccounts()
        {
            ShowAccountModal = false;
        }

        /// <summary>
        /// Clears the error, fetches the accounts, rebuilds the list with the server's active
        /// account first and marks it selected, then records that account as active. Any exception
        /// leaves an empty modal, a blank active account and the general error text, and the expiry
        /// is not advanced.
        /// </summary>
        private async Task GetAccounts()
        {
            AccountError = "";
            if (BillingAccountEnabled == false)
            {
                return;
            }
            try
            {
                var accountResponse = await _mobileDataService.GetAccountsAsync();
                var responseActiveAccount = accountResponse.ActiveAccount?.ToUserAccount();
                var accounts = MergeAccounts(responseActiveAccount, accountResponse.Accounts.ToUserAccounts());
                AccountModalValue = new AccountModal { Accounts = accounts };
                // Runs after the new modal is assigned because it writes Selected marks into that
                // modal's list.
                ResetAccountListSelection(responseActiveAccount);
                ActiveAccount = responseActiveAccount;
                _accountInfoUpdatedAt = DateTimeOffset.Now.AddMinutes(1);
            }
            catch (Exception)
            {
                AccountError = _stringService.GetString("Main_GeneralError");
                AccountModalValue = new AccountModal();
                ActiveAccount = new UserAccount();
            }

            AfterAccountListUpdate();
        }


        /// <summary>
        /// Puts the active account at the front and drops any duplicate of it by Id. Example:
        /// active A (Id 1, code "X") and list [B(2), A(1), C(3)] give [A, B, C]. A null active
        /// account returns the list untouched, and a null list with an active account yields a new
        /// list. An active account with an empty or null AccountCode is removed from the list and
        /// not reinserted.
        /// </summary>
        private List<UserAccount> MergeAccounts(UserAccount activeAccount, List<UserAccount> accounts)
        {
            if (activeAccount == null)
            {
                return accounts;
            }

            var newAccountsList = accounts?.Where(x => x.Id != activeAccount.Id)?.ToList();

            if (newAccountsList == null)
            {
                newAccountsList = new List<UserAccount>();
            }

            if (activeAccount?.AccountCode?.Any() == true)
            {
                newAccountsList.Insert(0, activeAccount);
            }

            return newAccountsList;
        }

        /// <summary>
        /// Sets Selected on each entry to whether its Id matches the given account; a null account
        /// clears every mark. AccountModalValue and its Accounts list must be non-null.
        /// </summary>
        internal void ResetAccountListSelection(UserAccount selectedItem)
        {
            _accountModalValue.Accounts.ForEach(x => x.Selected = x.Id == selectedItem?.Id);
            this.AccountModalValue = _accountModalValue;
        }
    }
}
