/*
 * Immutable IPP octetString value that holds arbitrary bytes. The constructor copies its input,
 * and GetDataBytes returns that internal array. Equality and the operators compare byte sequences.
 * ToString renders printable bytes as characters and control bytes as octal escapes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Evritro.Printing.Ipp.Attribute.Value
{
	/// <summary>
	/// Represents an octet-string with an unspecified format.
	/// </summary>
	/// <remarks>
	///<code>
	///   0           1           2           3
	///   012345678901234567890123456789012345678901
	///
	///  +-----------------------------------------+
	///  |                  octets                 \
	///  \                                         /
	///  +-----------------------------------------+
	/// </code>
	/// </remarks>
	public class OctetString : IIppAttributeValue, ICloneable, IEquatable<OctetString>
    {
        private readonly byte[] _raw;

		/// <summary>
		/// The value of the attribute tag, 0x30
		/// </summary>
		public virtual IppAttributeTag Tag { get; } = IppAttributeTag.OctetString;

		public OctetString(byte[] value)
        {
            // Because the input is copied, later changes to the caller's array do not reach this
            // value.
            _raw = new byte[value.Length];
            Buffer.BlockCopy(value, 0, _raw, 0, value.Length);
        }

        public OctetString(OctetString other) : this(other.GetDataBytes())
        {
        }

        public virtual object Clone()
        {
            return new OctetString(this);
        }

        public byte[] GetDataBytes()
        {
            // The internal array itself is returned, so writing into it changes this value and its
            // equality results.
            return _raw;
        }

        /// <summary>
        /// Each byte maps to the char with the same code. Bytes 0x00–0x1F and 0x7F–0x9F count as
        /// control characters and become escapes, so the bytes 'A', 0x0A render as A\012o.
        /// </summary>
        public override string ToString()
        {
            // Microsoft.Design: Using a very basic char cast instead of Unicode.GetString() since we need the 
            // particular byte content. Using String.Format("{0}", _raw) would give something like "System.Byte[]".
            return _raw
                .Select(b => char.IsControl((char)b) ? OctalEscapeOctetString(b) : ((char)b).ToString())
                .Aggregate(new StringBuilder(), (stringBuilder, value) => stringBuilder.Append(value)).ToString();
        }

        public bool Equals(OctetString other)
        {
            return Equals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(this, obj as OctetString);
        }

        [ExcludeFromCodeCoverage]
        public override int GetHashCode()
        {
            return HashCodeBuilder.Combine(_raw);
        }

        public static bool operator ==(OctetString left, OctetString right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(OctetString left, OctetString right)
        {
            return !(left == right);
        }

        // ReSharper disable once MemberHidesStaticFromOuterClass
        private static bool Equals(OctetString left, OctetString right)
        {
            // Casting to object avoids the overloaded == during the reference and null checks.
            object l = left;
            object r = right;
            if (ReferenceEquals(l, r))
                return true;

            if (l == null || r == null)
                return false;

            // Two values are equal only when they have the same length and the same bytes in the
            // same order.
            return left._raw.SequenceEqual(right._raw);
        }

        internal static string OctalEscapeOctetString(byte b)
        {
            // Splits the byte into three 3-bit digits from high to low, so 0x1B gives \033o.
            return string.Format("\\{0}{1}{2}o", (b >> 6) & 7, (b >> 3) & 7, b & 7);
        }
    }
}
