namespace Evritro.Printing.Ipp.Attribute.Value
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary>
    /// Represents a range attribute value.
    /// </summary>
	/// <remarks>
    /// <para>NOTE: a range of "0-0" is a valid range.</para>
	/// </remarks>
    [DebuggerDisplay("Lower={Lower}, Upper={Upper}")]
    public class Range : IIppAttributeValue, ICloneable
    {
        /// <summary>
        /// Derived types can override this, so the same range layout can be sent under another tag.
        /// </summary>
        public virtual IppAttributeTag Tag { get; } = IppAttributeTag.Range;

        /// <summary>
        /// Represents an empty range attribute value (0-0).
        /// </summary>
        public static readonly Range Empty = new Range(0, 0);

        private byte[] _raw;

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        /// <param name="value">The raw value.</param>
        /// <exception cref="IppException">Thrown when the value is invalid.</exception>
        public Range(byte[] value)
        {
            // A null value counts as length 0, so it gets this exception rather than a
            // NullReferenceException.
            if ((value?.Length ?? 0) != 8)
            {
                throw new IppException($"IPP value has incorrect length, expected 8 bytes got {value?.Length ?? 0}");
            }

            // The caller's array is kept, not copied, so changing it later changes what
            // GetDataBytes returns, though Lower and Upper stay as parsed.
            _raw = value;
            // Big-endian signed 32-bit read; for example bytes 00 00 01 2C give 300, and a first
            // byte of 0x80 or more gives a negative value.
            Lower = (((((value[0] << 8) | value[1]) << 8) | value[2]) << 8) | value[3];
            Upper = (((((value[4] << 8) | value[5]) << 8) | value[6]) << 8) | value[7];
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        /// <param name="lower">The lower value.</param>
        /// <param name="upper">The upper value.</param>
        public Range(int lower, int upper)
        {
            Lower = lower;
            Upper = upper;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public Range(Range other)
            : this(other.Lower, other.Upper)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public Range(string value)
        {
            // A limit of 2 keeps "1-5" as two parts; "7" alone gives the range 7-7.
            // RemoveEmptyEntries drops an empty leading part, so "-5" reads as 5-5, not as a
            // negative lower bound.
            var values = value.Split(new [] { '-' }, 2, StringSplitOptions.RemoveEmptyEntries);
            
            if (values.Length > 0)
            {
                // The upper bound starts equal to the lower bound, so a single number is read as a
                // one-value range.
                Lower = Upper = Convert.ToInt32(values[0]);
            }

            if (values.Length > 1)
            {
                // Convert.ToInt32 throws FormatException or OverflowException on text that is not
                // a number or does not fit in an int.
                Upper = Convert.ToInt32(values[1]);
            }
        }

        /// <summary>
        /// Deep copy of this range value.
        /// </summary>
        /// <returns>new range value.</returns>
        public object Clone()
        {
            // Only Lower and Upper are copied; the copy builds its own bytes when GetDataBytes is
            // first called.
            return new Range(this);
        }

        /// <summary>
        /// Gets the lower value.
        /// </summary>
        public int Lower { get; }

        /// <summary>
        /// Gets the upper value.
        /// </summary>
        public int Upper { get; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            return $"{Lower}-{Upper}";
        }

        /// <summary>
        /// Gets the raw bytes of the attribute value.
        /// </summary>
        /// <returns>the raw bytes of the attribute</returns>
        public byte[] GetDataBytes()
        {
            // Bytes are built once and cached. This assumes ByteTool.GetRawBytes puts the 4-byte
            // little-endian output of BitConverter into network order, to match the parse in the
            // byte constructor.
            return _raw ?? (_raw = ByteTool.GetRawBytes(BitConverter.GetBytes(Lower)).Concat(ByteTool.GetRawBytes(BitConverter.GetBytes(Upper))).ToArray());
        }  

        /// <summary>
        /// Determines whether the specified <see cref="Range" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="Range" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Range" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(Range other)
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
            return Equals(this, obj as Range);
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
            // Hashes only the fields that Equals compares, so equal ranges give equal hashes.
            return HashCodeBuilder.Combine(Lower, Upper);
        }

        /// <summary>
        /// Implements the == (equal) operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// <c>true</c> if the left value is equal to the right value; <c>false</c> otherwise.
        /// </returns>
        public static bool operator ==(Range left, Range right)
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
        public static bool operator !=(Range left, Range right)
        {
            return !(left == right);
        }
        
        /// <summary>
        /// The operators, both Equals overloads and the hash all go through here; it compares
        /// bounds only, not raw bytes or the tag.
        /// </summary>
        private static bool Equals(Range left, Range right)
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

            return left.Lower == right.Lower
                   && left.Upper == right.Upper;
        }
        
        /// <summary>
        /// Determines whether the specified value is contained in the current range.
        /// </summary>
        /// <param name="value">The value to be tested.</param>
        /// <param name="inclusive">Indicates if the limit values of the range must be included in the test.</param>
        public bool Contains(int value, bool inclusive = true)
        {
            // Nothing checks that Lower is at most Upper. If it is greater, both forms return
            // false for every value.
            return inclusive
                       ? value >= Lower
                         && value <= Upper
                       : value > Lower
                          && value < Upper;
        }

        /// <summary>
        /// Determines whether the specified value is contained in the current range.
        /// </summary>
        /// <param name="value">The range to test.</param>
        /// <param name="inclusive">Indicates if the limit values of the range must be included in the test.</param>
        public bool Contains(Range value, bool inclusive = true)
        {
            // Compares bounds only. With inclusive off, a range that shares either end with this
            // one is not contained.
            return inclusive
                       ? value.Lower >= Lower
                         && value.Upper <= Upper
                       : value.Lower > Lower
                          && value.Upper < Upper;
        }
    }
}
