/*
 * Contract for fetching the active billing account together with the user's whole account list.
 */
using Evritro.Mobile.SppMobile.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Evritro.Mobile.SppMobile.Interfaces
{
    public interface IBillingAccountService
    {
        Task<(UserAccount activeAccount, List<UserAccount> accountList)> GetUserAccountList();
        
    }
}
