/*
 * Groups jobs, user accounts and the active account so they travel together. ActiveAccount is held
 * apart from Accounts and is not checked to be one of them.
 */
using System.Collections.Generic;
using Evritro.Mobile.ServiceProxy.Models;
using Evritro.Mobile.SppMobile.Models;

namespace Evritro.Mobile.SppMobile.Messages
{
        public class RefreshJobsPayload
        {
        public List<JobItem> Jobs { get; set; }
        public List<UserAccount> Accounts { get;  set;}
        public UserAccount ActiveAccount { get; set; }
    }
}
