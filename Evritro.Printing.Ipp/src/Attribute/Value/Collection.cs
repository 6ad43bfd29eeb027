/*
 * An IppAttribute with the begin-collection tag whose values hold its members as MemberName
 * entries. Members are looked up by name and tag. FindMemberOrAdd appends a new member when none
 * matches, using the collection's own group tag.
 */
using System.Diagnostics;
using System.Linq;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    [DebuggerDisplay("GroupTag={GroupTag}, Tag={Tag}, Name={Name}")]
    public class Collection : IppAttribute
    {
        public Collection(IppAttributeTag group, byte[] name) : base(group, IppAttributeTag.BeginCollection, name, null)
        {
        }

        public Collection(IppAttributeTag group, string name, params IIppAttributeValue[] values) : base(group, IppAttributeTag.BeginCollection, name, values)
        {
        }

        public Collection(IppAttributeTag group, params IIppAttributeValue[] values) : base(group, IppAttributeTag.BeginCollection, null, values)
        {
        }

        public Collection(IppAttribute other) : base(other)
        {
        }

        public Collection Add(params IppAttribute[] attributes)
        {
            // Only attributes that also implement IIppAttributeValue are passed on; any others are
            // dropped without error.
            Add(attributes.OfType<IIppAttributeValue>().ToArray());
            return this;
        }

        public MemberName FindMember(string name, IppAttributeTag tag = IppAttributeTag.Unsupported)
        {
            // Names compare case-insensitively, an Unsupported tag matches any member tag, and
            // values that are not MemberName are ignored.
            return this.Values.OfType<MemberName>().FirstOrDefault(a => (tag == IppAttributeTag.Unsupported || a.Tag == tag) && System.StringComparer.OrdinalIgnoreCase.Equals(a.Name, name));
        }

		/// <summary>
		/// Find a <see cref="MemberName"/> with the specified unique name, adding a new one when none exists.
		/// </summary>
		/// <param name="name">Member name to find</param>
		/// <param name="tag">Attribute tag type</param>
		/// <returns>Existing or newly added <see cref="MemberName"/> instance</returns>
		public MemberName FindMemberOrAdd(string name, IppAttributeTag tag = IppAttributeTag.Unsupported)
        {
            var member = FindMember(name, tag);
            if (member == null)
            {
                // The new member takes the collection's GroupTag, and the tag argument is not
                // applied to it.
                member = new MemberName(GroupTag, name);
                Add(member);
            }

            return member;
        }

        public override object Clone()
        {
            return new Collection(this);
        }
    }
}
