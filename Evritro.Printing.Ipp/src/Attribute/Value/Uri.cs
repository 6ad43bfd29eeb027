namespace Evritro.Printing.Ipp.Attribute.Value
{
    using System.Text;

    /// <summary>
    /// Represents a uri attribute value.
    /// </summary>
    /// <remarks>
    /// <para>https://tools.ietf.org/html/rfc8011#section-5.1.11</para>
    /// </remarks>
    public class Uri : Text
    {
        /// <summary>
        /// Only the tag differs from Text. The content is not checked to be a valid URI.
        /// </summary>
        public override IppAttributeTag Tag { get; } = IppAttributeTag.Uri;

        /// <summary>
        /// Initializes a new instance of the <see cref="Uri"/> class.
        /// </summary>
        /// <param name="value">The raw value.</param>
        public Uri(byte[] value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uri"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="encoding">The encoding.</param>
        public Uri(string content, Encoding encoding)
            : base(content, encoding)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uri"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        public Uri(string content)
            : base(content)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uri"/> class.
        /// </summary>
        /// <param name="uri">The content.</param>
        public Uri(System.Uri uri)
            : base(uri.ToString())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Uri"/> class.
        /// </summary>
        /// <param name="other">the other</param>
        public Uri(Text other)
            : base(other)
        {
        }

        /// <summary>
        /// Deep copy of this uri.
        /// </summary>
        /// <returns>
        /// new uri
        /// </returns>
        public override object Clone()
        {
            // Overridden so the copy keeps the Uri type and tag.
            return new Uri(this);
        }
    }
}
