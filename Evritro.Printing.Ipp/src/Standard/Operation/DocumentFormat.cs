/*
 * Wraps the "document-format" operation attribute, whose value is tagged as a MIME type, and
 * exposes it as a plain string through Format. A DocumentFormat comes from a collection lookup,
 * from an existing IppAttribute or from a string, and converts back to a string or to that same
 * IppAttribute. Reads and writes go through an IppAttributeProperty whose lambdas act on the one
 * wrapped attribute instance, and the IppAttribute conversion hands out that instance rather than
 * a copy. Null wrappers or attributes convert to null rather than throwing.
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
    public class DocumentFormat
    {
        /// <summary>
        /// Used both as the name for the collection lookup and as the name of the attribute the
        /// public constructor builds, always with the operation group and MIME-type tags.
        /// </summary>
        public const string AttributeName = "document-format";

        /// <summary>
        /// The one attribute every read, write and conversion of this wrapper works on.
        /// </summary>
        private readonly IppAttribute _attribute;
        /// <summary>
        /// Holds the getter and setter lambdas that Format forwards to.
        /// </summary>
        private readonly IppAttributeProperty<string> _property;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        private DocumentFormat(IppAttribute attribute)
        {
            // Null is rejected here; the IppAttribute conversion maps a null attribute to null
            // before it reaches this constructor, so a missing lookup result yields a null wrapper
            // instead.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Reads take the value at index 0 as a Mimetype and return its text; writes call Set
            // on the wrapped attribute with a single new Mimetype built from the string.
            _property = new IppAttributeProperty<string>(
                () => _attribute.GetValueAt<Mimetype>(0).Value,
                value => _attribute.Set(new Mimetype(value)));
        }

        /// <summary>
        /// Constructs a document format
        /// </summary>
        /// <param name="value"></param>
        public DocumentFormat(string value)
            : this(new IppAttribute(IppAttributeTag.OperationAttribute, IppAttributeTag.Mimetype, AttributeName, value))
        { }

        /// <summary>
        /// 
        /// </summary>
        public string Format { get => _property.Value; set => _property.Value = value; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString() => Format;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="collection"></param>
        public static implicit operator DocumentFormat(IppAttributeCollection collection) =>
            (DocumentFormat)collection.FindAttribute(AttributeName, IppAttributeTag.OperationAttribute,
                IppAttributeTag.Mimetype);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        public static implicit operator DocumentFormat(IppAttribute attribute) =>
            attribute == null ? null : new DocumentFormat(attribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator DocumentFormat(string value) => new DocumentFormat(value);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator string(DocumentFormat value) => value == null ? null : value._property.Value;

        /// <summary>
        /// Convert a DocumentFormat into an IppAttribute.
        /// </summary>
        /// <param name="value">The DocumentFormat to convert into an IppAttributeCollection.Attribute.</param>
        public static implicit operator IppAttribute(DocumentFormat value) => value == null ? null : value._attribute;
    }
}
