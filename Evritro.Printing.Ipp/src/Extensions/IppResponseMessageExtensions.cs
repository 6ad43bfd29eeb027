using System;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using Evritro.Printing.Ipp.Exceptions;
using Evritro.Printing.Ipp.Message;

namespace Evritro.Printing.Ipp.Extensions
{
	/// <summary>
	/// Provides extension methods for <see cref="IppResponseMessage"/> objects.
	/// </summary>
	public static class IppResponseMessageExtensions
	{
		/// <summary>
		/// Sets the status code of the response. If the 'status-message' attribute doesn't exists and the message is not <c>null</c> or empty,
		/// adds a new 'status-message' attribute.
		/// </summary>
		/// <remarks>
		/// The 'status-message' attribute is only added if the current status code of the response is 'successful-ok'.
		/// </remarks>
		/// <param name="response">An <see cref="IppResponseMessage"/> for which the status code is set with the message.</param>
		/// <param name="status">The <see cref="IppStatusCode"/> to set.</param>
		/// <param name="message">A message to set.</param>
		/// <returns>The <see cref="IppResponseMessage"/> for which the status code is set with the message.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="response"/> is null.</exception>
		public static IppResponseMessage SetStatus(this IppResponseMessage response, IppStatusCode status, string message)
		{
			if (response == null)
			{
				throw new ArgumentNullException(nameof(response));
			}
			// Do not overwrite status from a previous Visit
			if (response.StatusCode != IppStatusCode.SuccessfulOk)
			{
				return response;
			}
			if (!String.IsNullOrEmpty(message))
			{
				// Messages accumulate as extra values on one 'status-message' attribute instead of
				// separate attributes.
				var statusMessage = response.Attributes.FindAttribute("status-message", IppAttributeTag.Operation, IppAttributeTag.TextWithoutLanguage);
				if (statusMessage != null)
				{
					statusMessage.Add(new Text(message));
				}
				else
				{
					response.Attributes.Add(new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.TextWithoutLanguage, "status-message", message));
				}
			}
			// The status is set even when the message is null or empty, in which case no text is
			// recorded.
			response.StatusCode = status;
			return response;
		}

		/// <summary>
		/// Gets the sequence of the messages contained within the 'status-message' attribute.
		/// </summary>
		/// <param name="response">An <see cref="IppResponseMessage"/>.</param>
		/// <returns>The sequence of the messages contained within the 'status-message' attribute.</returns>
		public static IEnumerable<string> GetStatusMessages(this IppResponseMessage response) 
			=> response.Attributes.FindAttribute("status-message", IppAttributeTag.Operation,
				    IppAttributeTag.TextWithoutLanguage)?.Values.Select(v => v.ToString()) ?? Enumerable.Empty<string>();

        /// <summary>
        /// Sets the error status and message of the exception on the response.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage"/> for which the error is set.</param>
        /// <param name="exception">An <see cref="IppException"/> to set.</param>
        /// <returns>The <see cref="IppResponseMessage"/> for which the error is set.</returns>
        public static IppResponseMessage WithError(this IppResponseMessage response, IppException exception) => response.SetStatus(exception.StatusCode, exception.Message);

        /// <summary>
        /// Sets an internal server error status with the message of the exception on the response.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage"/> for which the error is set.</param>
        /// <param name="exception">An <see cref="System.Exception"/> to set.</param>
        /// <returns>The <see cref="IppResponseMessage"/> for which the error is set.</returns>
        public static IppResponseMessage WithError(this IppResponseMessage response, Exception exception)
        {
            // Any non-IPP exception maps to 'server-error-internal-error', carrying only the
            // exception's message.
            return response.SetStatus(IppStatusCode.ServerErrorInternalError, exception.Message);
        }

        /// <summary>
        /// Adds an <see cref="IppAttribute"/> of type <see cref="IppAttributeTag.Integer"/> to the specified response.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage" />.</param>
        /// <param name="group">An attribute group.</param>
        /// <param name="name">An attribute name.</param>
        /// <param name="values">An array of <see cref="int" /> that represents the values to add.</param>
        /// <returns>The <see cref="IppResponseMessage"/> to which the attribute was added.</returns>
        public static IppResponseMessage AddInteger(this IppResponseMessage response, IppAttributeTag group, string name, params int[] values)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }
            // As with the other typed adders below, the response must be non-null and the
            // attribute is added without checking for an existing one of the same name.
            response.Attributes.AddInteger(group, name, values);
            return response;
        }

        /// <summary>
        /// Adds an <see cref="IppAttribute"/> of type <see cref="IppAttributeTag.Enum"/> to the message.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage" />.</param>
        /// <param name="group">An attribute group.</param>
        /// <param name="name">An attribute name.</param>
        /// <param name="values">An array of <see cref="int" /> that represents the values to add.</param>
        /// <returns>The <see cref="IppResponseMessage"/> to which the attribute was added.</returns>
        public static IppResponseMessage AddEnum(this IppResponseMessage response, IppAttributeTag group, string name, params int[] values)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }
            response.Attributes.AddEnum(group, name, values);
            return response;
        }

        /// <summary>
        /// Adds an <see cref="IppAttribute"/> of type <see cref="IppAttributeTag.Boolean"/> to the message.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage" />.</param>
        /// <param name="group">An attribute group.</param>
        /// <param name="name">An attribute name.</param>
        /// <param name="values">An array of <see cref="bool" /> that represents the values to add.</param>
        /// <returns>The <see cref="IppResponseMessage"/> to which the attribute was added.</returns>
        public static IppResponseMessage AddBoolean(this IppResponseMessage response, IppAttributeTag group, string name, params bool[] values)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }
            response.Attributes.AddBoolean(group, name, values);
            return response;
        }

        /// <summary>
        /// Adds an <see cref="IppAttribute"/> of type <see cref="IppAttributeTag.DateTime"/> to the message.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage" />.</param>
        /// <param name="group">An attribute group.</param>
        /// <param name="name">An attribute name.</param>
        /// <param name="values">An array of <see cref="DateTimeOffset" /> that represents the values to add.</param>
        /// <returns>The <see cref="IppResponseMessage"/> to which the attribute was added.</returns>
        public static IppResponseMessage AddDate(this IppResponseMessage response, IppAttributeTag group, string name, params DateTimeOffset[] values)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }
            response.Attributes.AddDate(group, name, values);
            return response;
        }

        /// <summary>
        /// Adds an <see cref="IppAttribute"/> with string values of the specified tag to the message.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage" />.</param>
        /// <param name="group">An attribute group.</param>
        /// <param name="name">An attribute name.</param>
        /// <param name="tag">An attribute tag. Supported values are: 'TextWithoutLanguage', 'NameWithoutLanguage', 'Keyword' and 'Uri'.</param>
        /// <param name="values">An array of <see cref="string" /> that represents the values to add.</param>
        /// <returns>The <see cref="IppResponseMessage"/> to which the attribute was added.</returns>
        public static IppResponseMessage AddString(this IppResponseMessage response, IppAttributeTag group, string name, IppAttributeTag tag, params string[] values)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }
            response.Attributes.AddString(group, name, tag, values);
            return response;
        }

        /// <summary>
        /// Returns the attributes within the message as a sequence of <see cref="IGrouping{Key, Param}"/> 
        /// keyed by the <see cref="IppAttributeTag"/>.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage"/>.</param>
        /// <returns>The sequence of <see cref="IGrouping{Key, Param}"/> keyed by the <see cref="IppAttributeTag"/> for the specified message.</returns>
        public static IEnumerable<IGrouping<IppAttributeTag, IppAttribute>> ChunkByGroupTag(this IppResponseMessage response) 
            => response.Attributes.ChunkByGroupTag();

	    /// <summary>
	    /// Determines whether the specified response has a status code of 'forbidden'.
	    /// </summary>
	    /// <remarks>These values are the 'clientErrorForbidden' and 'clientErrorNotAuthorized' status codes.</remarks>
	    /// <param name="response">The response.</param>
	    /// <returns>
	    ///   <c>true</c> if the response has a status code of 'forbidden'; otherwise, <c>false</c>.
	    /// </returns>
	    public static bool IsForbidden(this IppResponseMessage response)
		{
			// Both 'client-error-forbidden' and 'client-error-not-authorized' count as forbidden
			// here; 'client-error-not-authenticated' does not, see IsUnauthorized.
			return response.StatusCode.IsForbidden();
        }

        /// <summary>
        /// Indicates whether the specified status code represents the 'clientErrorNotAuthenticated' status code.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage" />.</param>
        /// <returns>true, if the status code represents the 'clientErrorNotAuthenticated' status code; otherwise, false.</returns>
        public static bool IsUnauthorized(this IppResponseMessage response) => response.StatusCode.IsUnauthorized();

        /// <summary>
        /// Gets the first authentication scheme of the 'uri-authentication-required' attribute.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage"/>.</param>
        /// <returns>The first authentication scheme; or null if the attribute is missing.</returns>
        public static string UriAuthenticationRequired(this IppResponseMessage response)
        {
            // The attribute is matched by name alone, in any group and with any tag.
            var attribute = response.Attributes.FindAttribute("uri-authentication-required");
            if (attribute == null)
            {
                return null;
            }
            // Only the first value is read, and it is taken as a Keyword.
            return attribute.GetValueAt<Keyword>(0).Value;
        }
        
        /// <summary>
        /// Indicates whether authentication is required.
        /// </summary>
        /// <param name="response">An <see cref="IppResponseMessage"/>.</param>
        /// <param name="uriAuthenticationRequired">The scheme required. Could be null if the printer does't support any authentication.</param>
        /// <returns>true, if the response is unauthorized; otherwise, false.</returns>
        public static bool IsUriAuthenticationRequired(this IppResponseMessage response, out string uriAuthenticationRequired)
        {
            // The out value is cleared first so it is null on every false return.
            uriAuthenticationRequired = null;
            if (!response.IsUnauthorized())
            {
                return false;
            }
            // A true return with a null scheme means the printer asked for login but gave no
            // 'uri-authentication-required' attribute.
            uriAuthenticationRequired = response.UriAuthenticationRequired();
            return true;
        }
    }
}
