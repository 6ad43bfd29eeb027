/*
 * Immutable IPP dateTime value that can be built from its 11-byte wire form, a DateTime, a
 * DateTimeOffset, a string or another instance. The wire bytes are either kept as given or
 * produced lazily through ByteTool. ToString always renders the instant in UTC. Equality, the
 * operators and the hash code use Value, and DateTimeOffset equality compares the instant
 * regardless of offset.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Evritro.Printing.Ipp.Attribute.Value
{
	/// <summary>
	/// Represents attribute tag containing calendar date and time of the day using UTC.
	/// </summary>
	/// <remarks>
	///<code>
	///   0           1           2           3
	///   012345678901234567890123456789012345678901
	///  +-----+-----+-----+-----+-----+-----+-----+
	///  | year      |mon. |day  |hour |min  |sec  |
	///  +-----+-----+-----+-----+-----+-----+-----+
	///  +-----+-----+-----+-----+->
	///  |dsec |+/-  | UTC offset|
	///  +-----+-----+-----+-----+->
	///
	///
	///   +              year/256
	/// </code>
	/// </remarks>
	[DebuggerDisplay("Value={Value}")]
    public class Date : IIppAttributeValue, ICloneable, IEquatable<Date>
    {
		private byte[] _raw;

		/// <summary>
		/// The value of the attribute tag, 0x31
		/// </summary>
		public virtual IppAttributeTag Tag { get; } = IppAttributeTag.Date;

        public Date(byte[] value)
        {
            // A null input or one whose length is not 11 bytes is rejected before any field is
            // read.
            if ((value?.Length ?? 0) != 11)
                throw new IppException($"IPP value has incorrect length, expected 11 bytes got {value?.Length ?? 0}");

            _raw = value;
			// Bytes 9 and 10 are the offset's hours and minutes, and byte 8 gives its sign. For
			// example, '-', 5, 30 yields an offset of -05:30.
			var offset = new TimeSpan(value[9], value[10], 0);
			// The year is two bytes big-endian, and byte 7 holds tenths of a second, so 4 becomes
			// 400 ms. Out-of-range fields make the DateTimeOffset constructor throw
			// ArgumentOutOfRangeException.
			Value = new DateTimeOffset(value[0] << 8 | value[1], value[2], value[3], value[4], value[5], value[6], value[7] * 100, value[8] == '-' ? offset.Negate() : offset);
        }

        /// <summary>
        /// The conversion uses the local offset unless the DateTime's Kind is Utc.
        /// </summary>
        public Date(DateTime value) : this ((DateTimeOffset)value)
        {
			Value = value;
        }
        
        public Date(DateTimeOffset value)
        {
            Value = value;
        }

        public Date(string value)
        {
			// If DateTimeOffset.TryParse cannot read the text, Value stays at
			// default(DateTimeOffset) instead of the constructor throwing.
			if (DateTimeOffset.TryParse(value, out var dt))
				Value = dt;
		}

		public Date(Date other) : this(other.Value)
        {
        }

        public virtual object Clone()
        {
            return new Date(this);
        }

        public DateTimeOffset Value { get; }

        public override string ToString()
        {
            var ts = Value;
            ts = ts.ToUniversalTime();
            return ts.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
        }

        public byte[] GetDataBytes()
        {
            // Values that were not read from the wire are encoded on the first call and cached.
            // Because the encoder converts to UTC, their offset bytes are zero.
            return _raw ?? (_raw = ByteTool.GetRawBytes(Value));
        }

        public bool Equals(Date other)
        {
            return Equals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(this, obj as Date);
        }

        [ExcludeFromCodeCoverage]
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(Date left, Date right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Date left, Date right)
        {
            return !(left == right);
        }

		// ReSharper disable once MemberHidesStaticFromOuterClass
		private static bool Equals(Date left, Date right)
        {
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
