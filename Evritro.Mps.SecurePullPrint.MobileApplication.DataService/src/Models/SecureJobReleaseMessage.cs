using System.Collections.Generic;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
    /// <summary>
    /// ErrorContext and ErrorCode together select the message text, matching the Context and error
    /// code pairs in Errors.
    /// </summary>
    public class SecureJobReleaseMessage
	{
		/// <summary>
		/// Custom context for error code.
		/// </summary>
		public string ErrorContext { get; set; }

		/// <summary>
		/// Code to look up error message text.
		/// </summary>
		public string ErrorCode { get; set; }

		/// <summary>
		/// User facing error message.
		/// </summary>
		public string UserMessage { get; set; }

		/// <summary>
		/// Detailed message for administrative purposes.
		/// </summary>
		public string AdminMessage { get; set; }

		/// <summary>
		/// (Optional) Error parameters relating to the error code.
		/// Ex: 'userId': 'user_1'
		/// </summary>
		public Dictionary<string, string> Parameters { get; set; }
	}
}
