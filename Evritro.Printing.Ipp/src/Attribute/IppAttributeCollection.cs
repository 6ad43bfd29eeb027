/*
 * Holds IPP attributes as a linked list in insertion order, so repeated names are kept and their
 * order is preserved. Both find methods apply the same filter. The Unsupported tag acts as a
 * wildcard for the group tag or the value tag, and names compare case-insensitively.
 * FindAttributeOrAdd builds on FindAttribute and the single-attribute Add. All Add overloads go
 * through that single Add, which skips null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evritro.Printing.Ipp.Attribute
{
    public class IppAttributeCollection : LinkedList<IppAttribute>
    {
        public IppAttributeCollection()
        {
        }

        public IppAttributeCollection(IEnumerable<IppAttribute> collection) : base(collection)
        {
        }

        public IppAttribute FindAttribute(string name, IppAttributeTag groupTag = IppAttributeTag.Unsupported,
            IppAttributeTag tag = IppAttributeTag.Unsupported)
        {
            // Returns the earliest match or null. For example, with groupTag left as Unsupported,
            // the name "copies" matches an attribute named "Copies" in any group.
            return this.FirstOrDefault(a =>
                (groupTag == IppAttributeTag.Unsupported || a.GroupTag == groupTag) &&
                (tag == IppAttributeTag.Unsupported || a.Tag == tag) &&
                StringComparer.OrdinalIgnoreCase.Equals(a.Name, name));
        }

        public IppAttribute FindLastAttribute(string name, IppAttributeTag groupTag = IppAttributeTag.Unsupported,
            IppAttributeTag tag = IppAttributeTag.Unsupported)
        {
            // Uses the same filter as FindAttribute but returns the last match, or null when
            // nothing matches.
            return this.LastOrDefault(a =>
                (groupTag == IppAttributeTag.Unsupported || a.GroupTag == groupTag) &&
                (tag == IppAttributeTag.Unsupported || a.Tag == tag) &&
                StringComparer.OrdinalIgnoreCase.Equals(a.Name, name));
        }

        public IppAttribute FindAttributeOrAdd(string name, IppAttributeTag groupTag = IppAttributeTag.Unsupported,
            IppAttributeTag tag = IppAttributeTag.Unsupported)
        {
            // A new attribute gets the passed tags unchanged, so calling with the defaults creates
            // one whose group and value tags are both Unsupported.
            return FindAttribute(name, groupTag, tag) ?? Add(new IppAttribute(groupTag, tag, name));
        }

        public IppAttribute Add(IppAttribute attribute)
        {
            if (attribute == null)
                return null;

            AddLast(new LinkedListNode<IppAttribute>(attribute));
            return attribute;
        }

        public IppAttributeCollection Add(IEnumerable<IppAttribute> attributes)
        {
            foreach (var attribute in attributes)
            {
                // The single Add skips null entries instead of storing them.
                Add(attribute);
            }

            return this;
        }

        public IppAttributeCollection Add(params IppAttribute[] attributes)
        {
            foreach (var attribute in attributes)
            {
                Add(attribute);
            }

            return this;
        }
    }
}
