/*
 * Fetches accounts from the mobile data service and converts them to UserAccount models. It
 * returns the converted active account and a merged list. When the active account has an account
 * code, that list starts with the active account, marked selected.
 */
using System.Linq;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evritro.Mobile.SppMobile.Extensions;
namespace Evritro.Mobile.SppMobile.Services
{
    public class BillingAccountService : IBillingAccountService
    {
        private IMobileDataService _mobileDataService;
        public BillingAccountService(IMobileDataService mobileDataService)
        {
            _mobileDataService = mobileDataService;
        }
        public async Task<(UserAccount activeAccount, List<UserAccount> accountList)> GetUserAccountList()
        {
            var response = await _mobileDataService.GetAccountsAsync();
            var activeAccount = response.ActiveAccount.ToUserAccount();
            var accounts = MergeAccounts(activeAccount, response.Accounts.ToUserAccounts());
            return (activeAccount, accounts);
        }
        private List<UserAccount> MergeAccounts(UserAccount activeAccount, List<UserAccount> accounts)
        {
            // With no active account, the converted list is returned as is.
            if (activeAccount == null)
                return accounts;
            // Removes every entry sharing the active account's Id so it cannot appear twice. A
            // null list becomes an empty one.
            var filteredAccounts = accounts?.Where(x => x.Id != activeAccount.Id).ToList() ?? new List<UserAccount>();
            var resultAccounts = filteredAccounts;
            // The active account goes first only if it has a non-empty AccountCode. Otherwise it
            // is left out of the list entirely.
            if (activeAccount?.AccountCode?.Any() == true)
            {
                activeAccount.Selected = true;
                resultAccounts.Insert(0, activeAccount);
            }
            return resultAccounts;
        }
    }
}
