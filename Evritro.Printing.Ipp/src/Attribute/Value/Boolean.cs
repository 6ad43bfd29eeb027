/*
 * Immutable IPP boolean value that can be built from its one-byte wire form, a bool, a string or
 * another instance. The wire bytes are either kept as given or produced lazily by GetDataBytes.
 * Equality, the operators and the hash code depend only on Value.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    [DebuggerDisplay("Value={Value}")]
    public class Boolean : IIppAttributeValue, ICloneable, IEquatable<Boolean>
    {
        private byte[] _raw;

        public IppAttributeTag Tag { get; } = IppAttributeTag.Boolean;

        public Boolean(byte[] value)
        {
            // A null input or one whose length is not one byte is rejected. Any nonzero byte reads
            // as true, so 0x02 gives true.
            if ((value?.Length ?? 0) != 1)
                throw new IppException($"IPP value has incorrect length, expected 1 byte got {value?.Length ?? 0}");

            // The caller's array is stored without copying and is later returned by GetDataBytes.
            _raw = value;
            Value = value[0] != 0;
        }

        public Boolean(bool value)
        {
            Value = value;
        }

        public Boolean(string value)
        {
            // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
            // FormatException on other text.
            Value = Convert.ToBoolean(value);
        }

        public Boolean(Boolean other) : this(other.Value)
        {
        }

        public virtual object Clone()
        {
            return new Boolean(this);
        }

        public bool Value { get; }

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public byte[] GetDataBytes()
        {
            // BitConverter encodes a bool as a single byte, 1 or 0, so reversing it changes
            // nothing.
            return _raw ?? (_raw = ByteTool.GetRawBytes(BitConverter.GetBytes(Value)));
        }

        public bool Equals(Boolean other)
        {
            return Equals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(this, obj as Boolean);
        }

        [ExcludeFromCodeCoverage]
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(Boolean left, Boolean right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Boolean left, Boolean right)
        {
            return !(left == right);
        }

        // ReSharper disable once MemberHidesStaticFromOuterClass
        private static bool Equals(Boolean left, Boolean right)
        {
            // Casting to object makes the checks below compare references instead of recursing
            // into the overloaded ==.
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
