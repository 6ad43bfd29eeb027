/*
 * Immutable IPP integer value that can be built from its four-byte wire form, an int, a string or
 * another instance. The wire bytes are either kept as given or produced lazily. Enum derives from
 * this class and overrides only the tag.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Evritro.Printing.Ipp.Attribute.Value
{
	/// <summary>
	/// Represents signed integer value (4 bytes) where most significant byte (MSB) is in the first byte (sign byte)
	/// </summary>
	[DebuggerDisplay("Value={Value}")]
    public class Integer : IIppAttributeValue, ICloneable, IEquatable<Integer>
    {
		private byte[] _raw;

		/// <summary>
		/// The value of the attribute tag, 0x21
		/// </summary>
		public virtual IppAttributeTag Tag { get; } = IppAttributeTag.Integer;

        public Integer(byte[] value)
        {
            // A null input or one whose length is not four bytes is rejected before decoding.
            if ((value?.Length ?? 0) != 4)
                throw new IppException($"IPP value has incorrect length, expected 4 bytes got {value?.Length ?? 0}");

            // The caller's array is stored without copying and is returned by GetDataBytes.
            _raw = value;
            // Bytes are combined big-endian with int shifts, so the first byte carries the sign.
            // For example, 00 00 01 00 gives 256 and FF FF FF FE gives -2.
            Value = (((((value[0] << 8) | value[1]) << 8) | value[2]) << 8) | value[3];
        }

        public Integer(int value)
        {
            Value = value;
        }

        public Integer(string value)
        {
            // Convert.ToInt32 throws FormatException on non-numeric text and OverflowException
            // outside the int range, and returns 0 for null.
            Value = Convert.ToInt32(value);
        }

        public Integer(Integer other) : this(other.Value)
        {
        }

        public virtual object Clone()
        {
            return new Integer(this);
        }

		/// <summary>
		/// Signed integer value (read only)
		/// </summary>
        public int Value { get; }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Raw byte array data for attribute value
        /// </summary>
        public byte[] GetDataBytes()
		{
			// Reversing BitConverter's bytes gives the big-endian layout on a little-endian
			// platform, so 256 becomes 00 00 01 00.
			return _raw ?? (_raw = ByteTool.GetRawBytes(BitConverter.GetBytes(Value)));
        }

        public bool Equals(Integer other)
        {
            return Equals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(this, obj as Integer);
        }

        [ExcludeFromCodeCoverage]
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(Integer left, Integer right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Integer left, Integer right)
        {
            return !(left == right);
        }

		// ReSharper disable once MemberHidesStaticFromOuterClass
		private static bool Equals(Integer left, Integer right)
        {
            // Casting to object keeps the reference and null checks from calling the overloaded ==
            // recursively.
            object l = left;
            object r = right;
            if (ReferenceEquals(l, r))
                return true;

            if (l == null || r == null)
                return false;

            return left.Value == right.Value;
        }
    }
}
