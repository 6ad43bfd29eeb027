/*
 * Wraps the save-info member, whose value is a nested collection holding save-location, save-name
 * and fetchable members. The string and bool properties each create their member wrapper from that
 * nested collection on first access, cache it, and then convert it to the plain value.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.PrinterDescription
{
    public class SaveInfo
    {
        private readonly MemberName _member;
        private readonly IppAttributeProperty<Collection> _property;

        private SaveInfo(MemberName member)
        {
            _member = member;
            // An empty member gets an empty collection, so the property getter has a Collection at
            // index 0.
            if (_member.ValueCount() == 0) _member.Set(new Collection(IppAttributeTag.PrinterAttributes));
            _property = new IppAttributeProperty<Collection>(
                () => _member.GetValueAt<Collection>(0),
                v => { }
            );
        }

        /// <summary>
        /// Null arguments become null members through the wrappers' MemberName conversions before
        /// Add receives them.
        /// </summary>
        public SaveInfo(SaveLocation location = null, SaveName name = null, Fetchable fetchable = null) :
            this(
                new MemberName(
                    IppAttributeTag.PrinterAttributes,
                    "save-info",
                    new Collection(IppAttributeTag.PrinterAttributes)
                    .Add(
                        (MemberName)location,
                        (MemberName)name,
                        (MemberName)fetchable
                    )
                )
            )
        { }

        private SaveLocation _saveLocation;
        public string Location
        {
            get
            {
                // The SaveLocation(Collection) conversion runs once; the cached wrapper then reads
                // the location member each time.
                return _saveLocation ??= _property.Value;
            }
        }

        private SaveName _saveName;
        public string Name
        {
            get
            {
                return _saveName ??= _property.Value;
            }
        }

        private Fetchable _fetchable;
        public bool IsFetchable
        {
            get
            {
                return _fetchable ??= _property.Value;
            }
        }

        /// <summary>
        /// Uses FindMemberOrAdd on the parent collection with the MemberAttrName tag.
        /// </summary>
        public static implicit operator SaveInfo(Collection collection) => collection.FindMemberOrAdd("save-info", IppAttributeTag.MemberAttrName);
        public static implicit operator SaveInfo(MemberName member) => member == null ? null : new SaveInfo(member);
        public static implicit operator MemberName(SaveInfo value) => value?._member;
    }
}
