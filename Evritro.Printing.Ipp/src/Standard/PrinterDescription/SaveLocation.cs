/*
 * Wraps the save-location member, holding a Uri value read as a string, for use inside a save-info
 * collection; conversions connect it to a string, a MemberName and a parent Collection.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using System;
using Uri = Evritro.Printing.Ipp.Attribute.Value.Uri;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class SaveLocation
    {
        /// <summary>
        /// Default location text; the ${...} placeholders are stored as is, and nothing in this
        /// class expands them.
        /// </summary>
        public const string Default = "file://${configuration:CommonApplicationData}/Jobs/${printer:printer-service-type}/${printer:printer-name}";
        private readonly MemberName _member;
        private readonly IppAttributeProperty<string> _property;

        private SaveLocation(MemberName member)
        {
            _member = member ?? throw new ArgumentNullException(nameof(member));
            // An empty member gets Default, so Location returns the placeholder text until the
            // member is set otherwise.
            if (member.ValueCount() == 0) _member.Set(new Uri(Default));
            // Reads the first value as the Uri type aliased above and returns its Value.
            _property = new IppAttributeProperty<string>(() => _member.GetValueAt<Uri>(0).Value, v => { });
        }

        public SaveLocation(string value) :
            this(
                new MemberName(
                    IppAttributeTag.PrinterAttributes,
                    "save-location", 
                    new Uri(value)
                )
            )
        { }

        public string Location
        {
            get
            {
                return _property.Value;
            }
        }

        /// <summary>
        /// Resolved through FindMemberOrAdd with the MemberAttrName tag.
        /// </summary>
        public static implicit operator SaveLocation(Collection collection) => collection.FindMemberOrAdd("save-location", IppAttributeTag.MemberAttrName);

        public static implicit operator SaveLocation(string value) => new SaveLocation(value);
        public static implicit operator SaveLocation(MemberName member) => member == null ? null : new SaveLocation(member);

        public static implicit operator string(SaveLocation value) => value?._property.Value;
        public static implicit operator MemberName(SaveLocation value) => value?._member;
    }
}
