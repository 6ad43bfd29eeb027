namespace Evritro.Printing.Ipp.Attribute.Value
{
    using System.Text;

    /// <summary>
    /// Represents a uri scheme attribute value.
    /// </summary>
    /// <remarks>
    /// <para>https://tools.ietf.org/html/rfc8011#section-5.1.13</para>
    /// </remarks>
    public class UriScheme : Text
    {
        /// <summary>
        /// Only the tag differs from Text. The content is not checked against scheme syntax.
        /// </summary>
        public override IppAttributeTag Tag { get; } = IppAttributeTag.UriScheme;

        /// <summary>
        /// Initializes a new instance of the <see cref="UriScheme"/> class.
        /// </summary>
        /// <param name="value">The raw value.</param>
        public UriScheme(byte[] value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UriScheme"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="encoding">The encoding.</param>
        public UriScheme(string content, Encoding encoding)
            : base(content, encoding)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UriScheme"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        public UriScheme(string content)
            : base(content)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UriScheme"/> class.
        /// </summary>
        /// <param name="other">the other</param>
        public UriScheme(Text other)
            : base(other)
        {
        }

        /// <summary>
        /// Deep copy of this uri scheme.
        /// </summary>
        /// <returns>
        /// new uri scheme
        /// </returns>
        public override object Clone()
        {
            // Overridden so the copy keeps the UriScheme type and tag.
            return new UriScheme(this);
        }
    }
}
