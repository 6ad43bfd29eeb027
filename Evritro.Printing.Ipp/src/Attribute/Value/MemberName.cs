/*
 * Collection member attribute with the MemberName tag. Its Name holds the member's name, and its
 * values hold what was passed in.
 */
using System.Diagnostics;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    [DebuggerDisplay("GroupTag={GroupTag}, Tag={Tag}, Name={Name}")]
    public class MemberName : IppAttribute
    {
        public MemberName(IppAttributeTag group, byte[] name) : base(group, IppAttributeTag.MemberName, name, null)
        {
        }

        public MemberName(IppAttributeTag group, string name, params IIppAttributeValue[] values) : base(group, IppAttributeTag.MemberName, name, values)
        {
        }

        /// <summary>
        /// Copies through the IppAttribute base copy constructor, which Clone uses to keep the
        /// MemberName type.
        /// </summary>
        public MemberName(IppAttribute other) : base(other)
        {
        }

        public override object Clone()
        {
            return new MemberName(this);
        }
    }
}
