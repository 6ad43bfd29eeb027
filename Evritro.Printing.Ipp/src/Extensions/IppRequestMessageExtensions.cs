using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Message;
using Evritro.Printing.Ipp.Standard.Operation;

namespace Evritro.Printing.Ipp.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="IppRequestMessage"/> objects.
    /// </summary>
    public static class IppRequestMessageExtensions
    {
        /// <summary>
        /// Sets the 'attributes-charset' attribute with the specified charset value.
        /// </summary>
        /// <remarks>
        /// Supported values are {'us-ascii', 'iso-8859-1' and 'utf-8'}.
        /// </remarks>
        /// <param name="request">An <see cref="IppRequestMessage"/>.</param>
        /// <param name="value">A character set value.</param>
        /// <returns>The <see cref="IppRequestMessage"/>.</returns>
        public static IppRequestMessage WithCharSet(this IppRequestMessage request, string value = "utf-8")
        {
            // A null value falls back to "utf-8" even when passed explicitly, and an existing
            // charset attribute is reused rather than duplicated, so calling this twice leaves one
            // attribute.
            request.FindAttributeOrAdd("attributes-charset", IppAttributeTag.Operation, IppAttributeTag.Charset)
                .Set(value ?? "utf-8");
            return request;
        }

        /// <summary>
        /// Sets the 'attributes-natural-language' attribute with the specified language value.
        /// </summary>
        /// <param name="request">An <see cref="IppRequestMessage"/>.</param>
        /// <param name="value">A language value.</param>
        /// <returns>The <see cref="IppRequestMessage"/>.</returns>
        public static IppRequestMessage WithLanguage(this IppRequestMessage request, string value = "en")
        {
            // A null value falls back to "en"; the attribute is found or added first, so repeated
            // calls update one attribute instead of stacking copies.
            request.FindAttributeOrAdd("attributes-natural-language", IppAttributeTag.Operation, IppAttributeTag.NaturalLanguage)
                .Set(value ?? "en");
            return request;
        }

        /// <summary>
        /// Creates an <see cref="IppResponseMessage"/> for a specific <see cref="IppRequestMessage"/>.
        /// </summary>
        /// <remarks>
        /// Copies the 'attributes-charset' and 'attributes-natural-language' operation attributes to the new 
        /// <see cref="IppResponseMessage"/>.
        /// </remarks>
        /// <param name="request">An <see cref="IppRequestMessage"/>.</param>
        /// <returns>An <see cref="IppResponseMessage"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="request"/> is null.</exception>
        public static IppResponseMessage CreateResponse(this IppRequestMessage request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // Version and RequestId are copied so the reply can be matched to the request it
            // answers.
            var response = new IppResponseMessage
            {
                Version = request.Version,
                RequestId = request.RequestId
            };
            // The response always gets a charset attribute: the request's values when present,
            // otherwise "utf-8".
            var charset = request.FindAttribute("attributes-charset", IppAttributeTag.Operation, IppAttributeTag.Charset);
            // A new attribute is built from the request's values rather than adding the request's
            // own attribute object to the response.
            response.Attributes.Add(charset == null 
                ? new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.Charset, "attributes-charset", "utf-8")
                : new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.Charset, "attributes-charset", charset.Values));
            // The language attribute follows the same rule as the charset, with "en" as the
            // fallback when the request has none.
            var naturalLanguage = request.FindAttribute("attributes-natural-language", IppAttributeTag.Operation, IppAttributeTag.NaturalLanguage);
            response.Attributes.Add(naturalLanguage == null
                ? new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.NaturalLanguage, "attributes-natural-language", "en")
                : new IppAttribute(IppAttributeTag.Operation, IppAttributeTag.NaturalLanguage, "attributes-natural-language", naturalLanguage.Values));
            return response;
        }

        /// <summary>
        /// Adds an attribute to the request, if it does not already exists. If the attribute is <see langword="null"/>, does nothing.
        /// </summary>
        /// <param name="request">An <see cref="IppRequestMessage"/>.</param>
        /// <param name="attribute">An <see cref="IppAttribute"/>.</param>
        /// <returns>The <see cref="IppRequestMessage"/>.</returns>
        public static IppRequestMessage WithAttribute(this IppRequestMessage request, IppAttribute attribute)
        {
            // A null attribute is ignored, so callers can pass optional attributes without
            // checking them first.
            if (attribute == null)
            {
                return request;
            }
            // Only adds attribute if it does not already exists
            if (request.Attributes.FindAttribute(attribute.Name, attribute.GroupTag, attribute.Tag) != null)
            {
                return request;
            }
            // The duplicate check matches on name, group and tag together, so an attribute with
            // the same name but another tag is still added.
            request.Attributes.Add(attribute);
            return request;
        }

        /// <summary>
        /// Adds the 'printer-uri' attribute to the request, if it does not already exist.
        /// </summary>
        /// <param name="request">An <see cref="IppRequestMessage" />.</param>
        /// <param name="printerUri">The 'printer-uri' attribute to add.</param>
        /// <returns>The <see cref="IppRequestMessage" />.</returns>
        public static IppRequestMessage WithPrinterUri(this IppRequestMessage request, PrinterUri printerUri)
        {
            // A null printerUri is passed on and ignored by WithAttribute.
            return WithAttribute(request, printerUri);
        }

        /// <summary>
        /// Adds the 'requesting-user-name' attribute to the request, if it does not already exist.
        /// </summary>
        /// <param name="request">An <see cref="IppRequestMessage"/>.</param>
        /// <param name="requestingUsername">The 'requesting-user-name' attribute to add.</param>
        /// <returns>The <see cref="IppRequestMessage"/>.</returns>
        public static IppRequestMessage WithRequestingUserName(this IppRequestMessage request, RequestingUserName requestingUsername)
        {
            // Only adds 'requesting-username' if it does not already exists
            if (request.Attributes.FindAttribute("requesting-user-name", IppAttributeTag.Operation, IppAttributeTag.NameWithoutLanguage) != null)
            {
                return request;
            }
            // When nothing matched, the user name is added here, and the WithAttribute call below
            // then finds it and returns without adding it again.
            if (requestingUsername != null)
            {
                request.Attributes.Add(requestingUsername);
            }
            return WithAttribute(request, requestingUsername);
        }

        /// <summary>
        /// Configured the request with the specified configuration action.
        /// </summary>
        /// <remarks>
        /// The configure action is invoked with the request.
        /// </remarks>
        /// <param name="request">An <see cref="IppRequestMessage" />.</param>
        /// <param name="configure">An action that configure the request.</param>
        /// <returns>The message for which the request was configured.</returns>
        public static IppRequestMessage ConfigureRequest(this IppRequestMessage request, Action<IppRequestMessage> configure)
        {
            // A null action leaves the request unchanged.
            configure?.Invoke(request);
            return request;
        }

        /// <summary>
        /// Finds the first attribute within the request that matches the specified criterias.
        /// </summary>
        /// <param name="request">An <see cref="IppRequestMessage"/>.</param>
        /// <param name="name">An attribute name, or <see langword="null"/> to match any name.</param>
        /// <param name="group">A group of attribute, or the default value to match any group.</param>
        /// <param name="tag">An attribute tag, or the default value to match any tag.</param>
        /// <returns>The first <see cref="IppAttribute"/>; or <see langword="null"/> if no attribute found.</returns>
        public static IppAttribute FindAttribute(this IppRequestMessage request, string name, IppAttributeTag group = default(IppAttributeTag), IppAttributeTag tag = default(IppAttributeTag))
        {
            return request.Attributes.FindAttribute(name, group, tag);
        }

        /// <summary>
        /// Finds the first attribute within the request that matches the specified criterias. If not found, 
        /// add a new attribute that matches the criterias.
        /// </summary>
        /// <param name="request">An <see cref="IppRequestMessage"/>.</param>
        /// <param name="name">An attribute name, or <see langword="null"/> to match any name.</param>
        /// <param name="group">A group of attribute, or the default value to match any group.</param>
        /// <param name="tag">An attribute tag, or the default value to match any tag.</param>
        /// <returns>The first matching <see cref="IppAttribute"/>, or the newly added one.</returns>
        public static IppAttribute FindAttributeOrAdd(this IppRequestMessage request, string name, IppAttributeTag group = default(IppAttributeTag), IppAttributeTag tag = default(IppAttributeTag))
        {
            // Lookup and creation use the same name, group and tag, so the added attribute is the
            // one a later find would return.
            return request.Attributes.FindAttributeOrAdd(name, group, tag);
        }
    }
}
