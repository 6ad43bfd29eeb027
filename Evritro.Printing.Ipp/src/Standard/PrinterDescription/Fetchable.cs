/*
 * Wraps a boolean member attribute named "fetchable" so it can be read as a bool and nested in a
 * save-info collection. Implicit conversions lead to the wrapper from a bool, a MemberName or a
 * parent Collection, and back out to bool or to the held MemberName.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using System;
using Boolean = Evritro.Printing.Ipp.Attribute.Value.Boolean;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class Fetchable
    {
        public const bool Default = false;
        private readonly MemberName _member;
        private readonly IppAttributeProperty<bool> _property;

        private Fetchable(MemberName member)
        {
            _member = member ?? throw new ArgumentNullException(nameof(member));
            // An empty member gets false, so the getter has a Boolean at index 0 to read.
            if (member.ValueCount() == 0) _member.Set(new Boolean(false));
            // The getter lambda reads the member itself rather than a value copied here, so
            // changes made to the member later show through IsFetchable.
            _property = new IppAttributeProperty<bool>(() => _member.GetValueAt<Boolean>(0).Value, v => { });
        }

        public Fetchable(bool value) :
            this(
                new MemberName(
                    IppAttributeTag.PrinterAttributes,
                    "fetchable", 
                    new Boolean(value)
                )
            )
        { }

        public bool IsFetchable
        {
            get
            {
                return _property.Value;
            }
        }

        public static implicit operator Fetchable(Collection collection) => collection.FindMemberOrAdd("fetchable", IppAttributeTag.MemberAttrName);

        public static implicit operator Fetchable(bool value) => new Fetchable(value);
        public static implicit operator Fetchable(MemberName member) => member == null ? null : new Fetchable(member);

        /// <summary>
        /// A null wrapper converts to false, the same as Default.
        /// </summary>
        public static implicit operator bool(Fetchable value) => value?._property.Value ?? false;
        public static implicit operator MemberName(Fetchable value) => value?._member;
    }
}
