/*
 * Wraps the printer attribute that holds the supported multiple-document-handling keywords, so
 * callers can read it, write it and enumerate it as a string array. An instance keeps only the
 * IppAttribute it was built on and an IppAttributeProperty. The property's reader collects the
 * attribute's Keyword values, and its writer hands a new array to TrySet on that same attribute,
 * so edits land in the attribute even when it belongs to a collection. The conversions link the
 * wrapper with an attribute collection, a bare attribute and a string array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class MultipleDocumentHandlingSupported : IEnumerable<string>
    {
        public const string AttributeName = "multiple-document-handling-supported";

        private readonly IppAttribute _attribute;

        private readonly IppAttributeProperty<string[]> _property;

        private MultipleDocumentHandlingSupported(IppAttribute attribute)
        {
            // Every member works through this attribute, so a null one is rejected here rather
            // than at first use.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // OfType skips values that are not Keyword instances, so an attribute with other value
            // kinds, or with none, reads as a shorter array or an empty one.
            _property = new IppAttributeProperty<string[]>(() => _attribute.Values.OfType<Keyword>().Select(a => a.Value).ToArray(), v => _attribute.TrySet(v));
        }

        public MultipleDocumentHandlingSupported(string[] value) :
            this(new IppAttribute(IppAttributeTag.PrinterAttribute, IppAttributeTag.Keyword, AttributeName, value))
        {
        }

        public string[] Supported
        {
            get => _property.Value;
            set => _property.Value = value;
        }

        public override string ToString()
        {
            return string.Join(", ", Supported);
        }

        #region Conversions

        public static implicit operator MultipleDocumentHandlingSupported(IppAttributeCollection collection)
        {
            // Finds the attribute by name or adds it, sets its group tag to the printer-attribute
            // group, and the cast wraps the result, so later writes go into the collection.
            return (MultipleDocumentHandlingSupported) collection.FindAttributeOrAdd(AttributeName, IppAttributeTag.Unsupported, IppAttributeTag.Keyword).SetGroupTag(IppAttributeTag.PrinterAttribute);
        }

        public static implicit operator MultipleDocumentHandlingSupported(IppAttribute attribute)
        {
            return new MultipleDocumentHandlingSupported(attribute);
        }

        public static implicit operator MultipleDocumentHandlingSupported(string[] value)
        {
            return new MultipleDocumentHandlingSupported(value);
        }

        public static implicit operator string[] (MultipleDocumentHandlingSupported value)
        {
            // A null wrapper converts to null instead of throwing.
            return value?._property.Value;
        }

        public static implicit operator IppAttribute(MultipleDocumentHandlingSupported value)
        {
            return value?._attribute;
        }

        #endregion

        #region Collection

        public IEnumerator<string> GetEnumerator()
        {
            // OfType also drops null entries, so an array holding a null yields fewer items than
            // Supported.Length.
            return _property.Value.OfType<string>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
