/*
 * IPP enum value: an Integer with the Enum tag that shares its four-byte big-endian encoding and
 * value-based equality.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Evritro.Printing.Ipp.Attribute.Extensions;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    public class Enum : Integer
    {
        public override IppAttributeTag Tag { get; } = IppAttributeTag.Enum;

        public Enum(byte[] value) : base(value)
        {
        }

        public Enum(int value) : base(value)
        {
        }

        /// <summary>
        /// The text value and the enum name go to the FromNamedEnum extension, which supplies the
        /// integer.
        /// </summary>
        public Enum(string name, string value) : base(value.FromNamedEnum(name))
        {
        }

        public Enum(Integer other) : base(other)
        {
        }

        public override object Clone()
        {
            return new Enum(this);
        }
    }
}
