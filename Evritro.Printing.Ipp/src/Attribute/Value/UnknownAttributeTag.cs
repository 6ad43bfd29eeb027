namespace Evritro.Printing.Ipp.Attribute.Value
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Represents an unknown attribute value type.
    /// </summary>
    public class UnknownAttributeTag : IIppAttributeValue, ICloneable, IEquatable<UnknownAttributeTag>
    {
        /// <summary>
        /// Holds the bytes of a value whose tag has no dedicated type, kept as-is so it can be
        /// written back out unchanged.
        /// </summary>
        private readonly byte[] _raw;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownAttributeTag"/> class.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="value">The raw value.</param>
        public UnknownAttributeTag(IppAttributeTag tag, byte[] value)
        {
            // The tag is stored per instance because one class stands in for every unrecognized
            // tag.
            Tag = tag;
            // The input is copied, so later changes to the caller's buffer do not change this
            // value. A null value throws.
            _raw = new byte[value.Length];
            Buffer.BlockCopy(value, 0, _raw, 0, value.Length);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownAttributeTag"/> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public UnknownAttributeTag(UnknownAttributeTag other)
            : this(other.Tag, other.GetDataBytes())
        {
        }
        
        /// <summary>
        /// Deep copy of this unknown attribute value.
        /// </summary>
        /// <returns>new unknown attribute value.</returns>
        public virtual object Clone()
        {
            return new UnknownAttributeTag(this);
        }

        /// <summary>
        /// Gets the tag.
        /// </summary>
        public virtual IppAttributeTag Tag { get; }

        /// <summary>
        /// Gets the raw bytes of the attribute value.
        /// </summary>
        /// <returns>the raw bytes of the attribute</returns>
        public byte[] GetDataBytes()
        {
            return _raw;
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            // Each byte is mapped straight to a char, not decoded as text; control bytes print as
            // escapes.
            return _raw.Select(b => char.IsControl((char) b) ? ir(b) : ((char) b).ToString()).Aggregate(new StringBuilder(), (stringBuilder, value) => stringBuilder.Append(value)).ToString();
        }

    	internal static string ir(byte b)
        {
            // Writes the byte as three octal digits; for example 10 becomes "\012o".
            return $@"\{((b >> 6) & 7)}{((b >> 3) & 7)}{((b >> 0) & 7)}o";
        }

        /// <summary>
        /// Determines whether the specified <see cref="UnknownAttributeTag" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="UnknownAttributeTag" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="UnknownAttributeTag" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(UnknownAttributeTag other)
        {
            return Equals(this, other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(this, obj as UnknownAttributeTag);
        }
        
        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures such as a hash table. 
        /// </returns>
        [ExcludeFromCodeCoverage]
        public override int GetHashCode()
        {
            // Relies on HashCodeBuilder.Combine hashing the array's contents; equal arrays that
            // are different objects get equal hashes only if it does.
            return HashCodeBuilder.Combine(_raw);
        }
        
        /// <summary>
        /// Implements the == (equal) operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// <c>true</c> if the left value is equal to the right value; <c>false</c> otherwise.
        /// </returns>
        public static bool operator ==(UnknownAttributeTag left, UnknownAttributeTag right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Implements the != (not equal) operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// <c>true</c> if the left value is not equal to the right value; <c>false</c> otherwise.
        /// </returns>
        public static bool operator !=(UnknownAttributeTag left, UnknownAttributeTag right)
        {
            return !(left == right);
        }
        
        private static bool Equals(UnknownAttributeTag left, UnknownAttributeTag right)
        {
            // ReSharper disable once CompareNonConstrainedGenericWithNull
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            // The tag is not compared, so values with different tags and the same bytes are equal.
            return left._raw.SequenceEqual(right._raw);
        }
    }
}
