namespace Evritro.Printing.Ipp.Attribute.Value
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;

    /// <summary>
    /// Represents a reserved string attribute value.
    /// </summary>
    /// <remarks>
    /// <para>https://tools.ietf.org/html/rfc8011#section-5.1.2</para>
    /// </remarks>
    public class ReservedString : Text
    {
        /// <summary>
        /// Only the tag differs from Text; storage, parsing and equality are inherited.
        /// </summary>
        public override IppAttributeTag Tag { get; } = IppAttributeTag.ReservedString;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReservedString"/> class.
        /// </summary>
        /// <param name="value">The raw value.</param>
        public ReservedString(byte[] value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReservedString"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="encoding">The encoding.</param>
        public ReservedString(string content, Encoding encoding)
            : base(content, encoding)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReservedString"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        public ReservedString(string content)
            : base(content)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReservedString"/> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public ReservedString(Text other)
            : base(other)
        {
        }

        /// <summary>
        /// Overridden so a copy keeps this type and tag instead of turning into a plain Text.
        /// </summary>
        public override object Clone()
        {
            return new ReservedString(this);
        }
    }
}
