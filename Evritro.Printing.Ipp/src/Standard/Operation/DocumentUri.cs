/*
 * Wraps the "document-uri" operation attribute, whose value is tagged as a URI, and exposes it as
 * a System.Uri. The private constructor ties an IppAttributeProperty to one IppAttribute, and
 * every public path (constructor, lookup in a collection, conversion from an IppAttribute or
 * System.Uri) ends up there. Null input to the attribute conversions gives a null wrapper, and a
 * null wrapper converts to a null System.Uri or IppAttribute. Reads build a fresh System.Uri from
 * the stored value each time.
 */
using Evritro.Printing.Ipp.Exceptions;
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Schema;
using Evritro.Printing.Ipp.Types;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.Operation
{
    /// <summary>
    /// 
    /// </summary>
    public class DocumentUri
    {
        /// <summary>
        /// Name used for the collection lookup and for the attribute the public constructor
        /// creates.
        /// </summary>
        public const string AttributeName = "document-uri";

        /// <summary>
        /// The shared attribute instance; the IppAttribute conversion returns this same object.
        /// </summary>
        private readonly IppAttribute _attribute;
        /// <summary>
        /// Written fully qualified because both System and the attribute value namespace are
        /// imported and each defines Uri, so the short name would be ambiguous.
        /// </summary>
        private readonly IppAttributeProperty<System.Uri> _property;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        private DocumentUri(IppAttribute attribute)
        {
            // Null is rejected here; the IppAttribute conversion returns null for a null attribute
            // before calling this constructor.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // The getter uses TryGetValueAt, so a missing or non-Uri first value reads as null
            // instead of failing, and each successful read returns a new System.Uri. The setter
            // passes null straight to Set and wraps anything else in the attribute value Uri type.
            _property = new IppAttributeProperty<System.Uri>(
                () => _attribute.TryGetValueAt(0, out Evritro.Printing.Ipp.Attribute.Value.Uri value) ? new System.Uri(value.Value) : null,
                value => _attribute.Set(value != null ? new Evritro.Printing.Ipp.Attribute.Value.Uri(value) : null));
        }

        /// <summary>
        /// Constructs a document URI
        /// </summary>
        /// <param name="value"></param>
        public DocumentUri(System.Uri value)
            : this(new IppAttribute(IppAttributeTag.OperationAttribute, IppAttributeTag.Uri, AttributeName, value))
        { }

        /// <summary>
        /// 
        /// </summary>
        public System.Uri Uri { get => _property.Value; set => _property.Value = value; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString() => Uri.ToString();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="collection"></param>
        public static implicit operator DocumentUri(IppAttributeCollection collection) =>
            (DocumentUri)collection.FindAttribute(AttributeName, IppAttributeTag.OperationAttribute,
                IppAttributeTag.Uri);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        public static implicit operator DocumentUri(IppAttribute attribute) =>
            attribute == null ? null : new DocumentUri(attribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator DocumentUri(System.Uri value) => new DocumentUri(value);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator System.Uri(DocumentUri value) =>
            value == null ? null : value._property.Value;

        /// <summary>
        /// Convert a DocumentUri into an IppAttribute.
        /// </summary>
        /// <param name="value">The DocumentUri to convert into an IppAttributeCollection.Attribute.</param>
        public static implicit operator IppAttribute(DocumentUri value) => value == null ? null : value._attribute;
    }
}
