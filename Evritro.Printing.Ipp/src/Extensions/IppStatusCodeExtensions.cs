namespace Evritro.Printing.Ipp.Extensions
{
	/// <summary>
	/// Groups status codes into refusals, where the printer denies access, and login requests,
	/// where a caller may retry with credentials.
	/// </summary>
	public static class IppStatusCodeExtensions
	{
		/// <summary>
		/// Determines whether the specified <see cref="IppStatusCode"/> has a status code of 'forbidden'.
		/// </summary>
		/// <param name="statusCode">The status code.</param>
		/// <returns>
		///   <c>true</c> if the status code is 'forbidden'; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsForbidden(this IppStatusCode statusCode)
		{
			// Not-authorized is treated as a refusal, not a login request, so callers checking for
			// a credential retry should use IsUnauthorized.
			return statusCode == IppStatusCode.ClientErrorForbidden || statusCode == IppStatusCode.ClientErrorNotAuthorized;
		}

        /// <summary>
        /// Indicates whether the specified status code represents the 'clientErrorNotAuthenticated' status code.
        /// </summary>
        /// <param name="statusCode">An <see cref="IppStatusCode"></see></param>
        /// <returns>true, if the status code represents the 'clientErrorNotAuthenticated' status code; otherwise, false.</returns>
        public static bool IsUnauthorized(this IppStatusCode statusCode)
        {
            // Only 'client-error-not-authenticated' signals that supplying credentials may
            // succeed.
            return statusCode == IppStatusCode.ClientErrorNotAuthenticated;
        }
    }
}
