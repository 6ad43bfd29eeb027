namespace Evritro.Printing.Ipp.Attribute.Value
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Represents a text attribute value.
    /// </summary>
    /// <remarks>
    /// <para>https://tools.ietf.org/html/rfc8011#section-5.1.7</para>
    /// </remarks>
    [DebuggerDisplay("Value={Value}")]
    public class Text : IIppAttributeValue, ICloneable, IEquatable<Text>
    {
        /// <summary>
        /// Subclasses override this tag and share the same storage, so instances of different
        /// subclasses with the same bytes compare equal.
        /// </summary>
        public virtual IppAttributeTag Tag { get; } = IppAttributeTag.TextWithoutLanguage;

        /// <summary>
        /// Gets the default encoding.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static Encoding DefaultEncoding { get; } = Encoding.UTF8;

        /// <summary>
        /// The raw bytes are the stored value. Value and ToString decode them each time they are
        /// called.
        /// </summary>
        private readonly byte[] _raw;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Text"/> class.
        /// </summary>
        /// <param name="value">The raw value.</param>
        public Text(byte[] value)
            : this(value, DefaultEncoding)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Text"/> class.
        /// </summary>
        /// <param name="value">The raw value.</param>
        /// <param name="encoding">The encoding.</param>
        public Text(byte[] value, Encoding encoding)
        {
            // Copies the input, so the caller's buffer can be reused afterwards. A null value
            // throws here.
            _raw = new byte[value.Length];
            Buffer.BlockCopy(value, 0, _raw, 0, value.Length);

            Encoding = encoding;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Text"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="encoding">The encoding.</param>
        public Text(string content, Encoding encoding)
        {
            Encoding = encoding;
            // The content is encoded once; later reads decode the bytes with the same encoding.
            _raw = Encoding.GetBytes(content);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Text"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        public Text(string content)
            : this(content, DefaultEncoding)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Text"/> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public Text(Text other)
            : this(other.GetDataBytes(), other.Encoding)
        {
        }
        
        /// <summary>
        /// Deep copy of this text value.
        /// </summary>
        /// <returns>new text value.</returns>
        public virtual object Clone()
        {
            return new Text(this);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value => Encoding.GetString(_raw, 0, _raw.Length);

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <param name="encoding">The encoding.</param>
        /// <exception cref="ArgumentNullException">
        /// encoding
        /// </exception>
        public string ToString(Encoding encoding)
        {
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (encoding == null)
            {
                throw new ArgumentNullException(nameof(encoding));
            }

            var sb = new StringBuilder();
            // Escapes "[" as "\[", which TextWithLanguage relies on to mark off its language
            // suffix. ToString therefore can differ from Value.
            sb.Append(encoding.GetString(_raw, 0, _raw.Length).Replace("[","\\["));
            return sb.ToString();
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            return ToString(Encoding);
        }

        /// <summary>
        /// Gets the encoding.
        /// </summary>
        public Encoding Encoding { get; }

        /// <summary>
        /// Gets the raw bytes of the attribute value.
        /// </summary>
        /// <returns>the raw bytes of the attribute</returns>
        public byte[] GetDataBytes()
        {
            // Returns the internal array itself, so a caller that changes it changes this value.
            return _raw;
        }

        /// <summary>
        /// Determines whether the specified <see cref="Text" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="Text" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Text" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(Text other)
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
            return Equals(this, obj as Text);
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
            // Decodes the bytes as UTF-16, not with this value's own encoding. The result is only
            // used as a hash, and equal byte arrays give the same string.
            return ToString(Encoding.Unicode).GetHashCode();
        }
        
        /// <summary>
        /// Implements the == (equal) operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// <c>true</c> if the left value is equal to the right value; <c>false</c> otherwise.
        /// </returns>
        public static bool operator ==(Text left, Text right)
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
        public static bool operator !=(Text left, Text right)
        {
            return !(left == right);
        }
        
        private static bool Equals(Text left, Text right)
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

            // Compares bytes only. The encoding is ignored, so the same string stored in two
            // encodings is unequal.
            return left._raw.SequenceEqual(right._raw);
        }
    }
}
