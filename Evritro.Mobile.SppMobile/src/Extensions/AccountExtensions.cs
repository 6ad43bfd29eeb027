/*
 * Converts billing-account summaries into the app's bindable UserAccount model, either singly or
 * as a whole list. The list form calls the single-item form for each entry, so both copy the same
 * fields and every result starts unselected.
 */
using System.Collections.Generic;
using Evritro.BillingAccounts.Models;
using Evritro.Mobile.SppMobile.Models;

namespace Evritro.Mobile.SppMobile.Extensions
{
    public static class AccountExtensions
    {
        /// <summary>
        /// Keeps source order. An empty source gives an empty list, and a null source throws when
        /// the foreach enumerates it.
        /// </summary>
        public static List<UserAccount> ToUserAccounts(this List<UserAccountSummary> source)
        {
            var list = new List<UserAccount>();

            foreach (var item in source)
            {
                list.Add(item.ToUserAccount());
            }

            return list;
        }

        public static UserAccount ToUserAccount(this UserAccountSummary account)
        {
            // Selected is set false, so a freshly converted account never shows as chosen until
            // the UI sets it.
            return new UserAccount
            {
                Id = account.Id,
                AccountName = account.AccountName,
                AccountCode = account.AccountCode,
                SoftLimit = account.SoftLimit,
                HardLimit = account.HardLimit,
                EffectiveBalance = account.EffectiveBalance,
                UsedBalance = account.UsedBalance,
                StartDate = account.StartDate,
                EndDate = account.EndDate,
                Restricted = account.Restricted,
                Selected = false
            };
        }
    }
}
