using Evritro.BillingAccounts.Models;
using System;
using System.Collections.Generic;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService
{
	/// <summary>
	/// Jobs lists the held jobs to move onto the account given by AccountId.
	/// </summary>
	public class ChangeAccountRequest
	{
		/// <summary>
		/// Identifier for a billing account.
		/// </summary>
		public Guid AccountId { get; set; }

		/// <summary>
		/// Email address of a user 
		/// </summary>
		public string UserEmail { get; set; }

		/// <summary>
		/// list of job ids to change to new active account 
		/// </summary>
		public Guid[] Jobs { get; set; }
	}

	public class ChangeActiveAccountRequest
	{
		/// <summary>
		/// Identifier for a billing account.
		/// </summary>
		public Guid AccountId { get; set; }
	}
	
	/// <summary>
	/// Success and Total are set separately from FailedIds, so a client should not assume they
	/// agree with the list's contents.
	/// </summary>
	public class ChangeAccountResponse
	{
		/// <summary>
		/// Count of failed job ids
		/// </summary>
		public int Total { get; set; }
		/// <summary>
		/// Indicates if the process has any failed case or not
		/// </summary>
		public bool Success { get; set; }
		/// <summary>
		/// List of failed job ids
		/// </summary>
		public List<string> FailedIds { get; set; }
	}

	/// <summary>
	/// ActiveAccount repeats the first entry of Accounts rather than being a separate account, and
	/// is null when the user has none.
	/// </summary>
	public class AccountsResponse
	{
		/// <summary>
		/// Represents user active account. It is always first item in the list of Accounts and is null if user doesn't have any active account.  
		/// </summary>
		public UserAccountSummary ActiveAccount { get; set; }
		/// <summary>
		/// List of user accounts
		/// </summary>
		public List<UserAccountSummary> Accounts { get; set; }
	}
}
