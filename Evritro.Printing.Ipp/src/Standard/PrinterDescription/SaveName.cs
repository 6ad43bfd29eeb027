/*
 * Wraps the save-name member, a Name value read as a string, for use inside a save-info
 * collection; a member with no value is given Default.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using System;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class SaveName
    {
        /// <summary>
        /// Default file name pattern, stored with its ${documentId} placeholder unexpanded.
        /// </summary>
        public const string Default = "${documentId}.spl";
        private readonly MemberName _member;
        private readonly IppAttributeProperty<string> _property;

        private SaveName(MemberName member)
        {
            _member = member ?? throw new ArgumentNullException(nameof(member));
            if (member.ValueCount() == 0) _member.Set(new Name(Default));
            // Reads the first value as Name and returns its Value; the getter lambda reads the
            // member itself, so later changes to it show.
            _property = new IppAttributeProperty<string>(() => _member.GetValueAt<Name>(0).Value, v => { });
        }

        public SaveName(string value) :
            this(
                new MemberName(
                    IppAttributeTag.PrinterAttributes,
                    "save-name", 
                    new Name(value)
                )
            )
        { }

        public string Name
        {
            get
            {
                return _property.Value;
            }
        }

        /// <summary>
        /// Uses FindMemberOrAdd on the parent collection with the MemberAttrName tag.
        /// </summary>
        public static implicit operator SaveName(Collection collection) => collection.FindMemberOrAdd("save-name", IppAttributeTag.MemberAttrName);
        public static implicit operator SaveName(string value) => new SaveName(value);
        public static implicit operator SaveName(MemberName member) => member == null ? null : new SaveName(member);

        /// <summary>
        /// A null wrapper gives a null string.
        /// </summary>
        public static implicit operator string(SaveName value) => value?._property.Value;
        public static implicit operator MemberName(SaveName value) => value?._member;
    }
}
