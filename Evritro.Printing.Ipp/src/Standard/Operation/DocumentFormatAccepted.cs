using Evritro.Printing.Ipp.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Schema;
using Evritro.Printing.Ipp.Types;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.Operation
{
    /// <summary>
    /// Indicates the document formats accepted
    /// </summary>
    public class DocumentFormatAccepted : IEnumerable<string>
    {
        /// <summary>
        /// Wire name of the operation attribute listing MIME types.
        /// </summary>
        public const string AttributeName = "document-format-accepted";

        /// <summary>
        /// Holds the collection's own attribute, so setting Accepted changes it in place.
        /// </summary>
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string[]> _property;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        private DocumentFormatAccepted(IppAttribute attribute)
        {
            // Null is rejected here; the IppAttribute operator of this class maps a null
            // attribute to null before reaching this constructor.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Reads keep only Mimetype values; writes use Set, unlike the TrySet used by the
            // printer-description wrappers.
            _property = new IppAttributeProperty<string[]>(
                () => _attribute.Values.OfType<Mimetype>()
                        .Select(a => a.Value).ToArray(),
                value => _attribute.Set(value));
        }

        /// <summary>
        /// Constructs a document format accepted
        /// </summary>
        /// <param name="value"></param>
        public DocumentFormatAccepted(string[] value)
            : this(new IppAttribute(IppAttributeTag.OperationAttribute,  IppAttributeTag.Mimetype, AttributeName, value))
        { }

        /// <summary>
        /// 
        /// </summary>
        public string[] Accepted { get => _property.Value; set => _property.Value = value; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString() => string.Join(", ", Accepted);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="collection"></param>
        public static implicit operator DocumentFormatAccepted(IppAttributeCollection collection) =>
            (DocumentFormatAccepted)collection.FindAttribute(AttributeName, IppAttributeTag.OperationAttribute,
                IppAttributeTag.Mimetype);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        public static implicit operator DocumentFormatAccepted(IppAttribute attribute) =>
            attribute == null ? null : new DocumentFormatAccepted(attribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator DocumentFormatAccepted(string[] value) => new DocumentFormatAccepted(value);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator string[](DocumentFormatAccepted value) =>
            value == null ? null : value._property.Value;

        /// <summary>
        /// Convert a DocumentFormatAccepted into an IppAttribute.
        /// </summary>
        /// <param name="value">The DocumentFormatAccepted to convert into an IppAttributeCollection.Attribute.</param>
        public static implicit operator IppAttribute(DocumentFormatAccepted value) =>
            value == null ? null : value._attribute;

        #region Enumerable implementation

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public IEnumerator<string> GetEnumerator() => _property.Value.OfType<string>().GetEnumerator();

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        #endregion
    }
}
