/*
 * Wraps the save-disposition member attribute, a keyword read as a string. PrintJobDisposition and
 * PrintJobDocumentDisposition reach it through the Collection conversion, and the keyword itself
 * lives in the held MemberName.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using System;
using static Evritro.Printing.Ipp.Attribute.Extensions.IppAttributeExtensions;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class SaveDisposition
    {
        public const string Default = "unspecified";
        public const string AttributeName = "save-disposition";
        private readonly MemberName _member;
        private readonly IppAttributeProperty<string> _property;

        private SaveDisposition(MemberName member)
        {
            _member = member ?? throw new ArgumentNullException(nameof(member));
            // An empty member gets the keyword "unspecified".
            if (member.ValueCount() == 0) _member.Set(new Keyword(Default));
            // Type is null whenever TryGetValueAt reports no Keyword at index 0.
            _property = new IppAttributeProperty<string>(() => _member.TryGetValueAt(0, out Keyword a) ? a.Value : null, v => { });
        }

        /// <summary>
        /// Wraps the given text as a Keyword in a new member of the PrinterAttributes group.
        /// </summary>
        public SaveDisposition(string value) :
            this(
                new MemberName(
                    IppAttributeTag.PrinterAttributes,
                    "save-disposition",
                    new Keyword(value)
                )
            )
        { }

        public string Type
        {
            get
            {
                return _property.Value;
            }
        }



        /// <summary>
        /// Looks the member up in a parent collection by name with the MemberAttrName tag, then
        /// converts the result to a wrapper.
        /// </summary>
        public static implicit operator SaveDisposition(Collection collection) => collection.FindMemberOrAdd(
            AttributeName,
            IppAttributeTag.MemberAttrName
        );

        public static implicit operator SaveDisposition(string value) => new SaveDisposition(value);
        public static implicit operator SaveDisposition(MemberName member) => member == null ? null : new SaveDisposition(member);

        /// <summary>
        /// A null wrapper gives a null string.
        /// </summary>
        public static implicit operator string(SaveDisposition value) => value?._property?.Value;
        public static implicit operator MemberName(SaveDisposition value) => value?._member;
    }
}
