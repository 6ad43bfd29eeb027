namespace Evritro.Printing.Ipp.Attribute.Value
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Represents a text attribute value with a language encoding.
    /// </summary>
    /// <remarks>
    /// <para>https://tools.ietf.org/html/rfc8011#section-5.1.6</para>
    /// </remarks>
    [DebuggerDisplay("Language={Language}, Text={Text}")]
    public class TextWithLanguage : IIppAttributeValue, ICloneable, IEquatable<TextWithLanguage>
    {
        public virtual IppAttributeTag Tag { get; } = IppAttributeTag.TextWithLanguage;

        /// <summary>
        /// Gets the default encoding.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static Encoding DefaultEncoding { get; } = Encoding.UTF8;

        /// <summary>
        /// _raw is the wire form; _language and _text are separate copies of its two parts.
        /// </summary>
        private readonly byte[] _raw;
        private readonly byte[] _language;
        private readonly byte[] _text;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TextWithLanguage"/> class.
        /// </summary>
        /// <param name="value">The raw value.</param>
        public TextWithLanguage(byte[] value)
            : this(value, DefaultEncoding)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextWithLanguage"/> class.
        /// </summary>
        /// <param name="value">The raw value.</param>
        /// <param name="encoding">The encoding.</param>
        /// <exception cref="IppException">
        /// Thrown when value is invalid.
        /// </exception>
        public TextWithLanguage(byte[] value, Encoding encoding)
        {
            // The minimum of 4 bytes covers two 2-byte length prefixes with both parts empty.
            if ((value?.Length ?? 0) < 4)
            {
                throw new IppException($"IPP value has incorrect length, expected a minimum of 4 bytes got {value?.Length ?? 0}");
            }

            // The input is copied so that later changes to the caller's buffer cannot change this
            // value.
            _raw = new byte[value.Length];
            Buffer.BlockCopy(value, 0, _raw, 0, value.Length);
            
            int offset = 0;

            // Big-endian 16-bit length; for example 00 05 followed by "en-us" gives a language of
            // 5 bytes.
            int length = (_raw[offset] << 8) + _raw[offset + 1];
            if (length > 64)
            {
                throw new IppException("IPP language length too large");
            }

            // A declared length longer than the bytes that remain makes BlockCopy throw
            // ArgumentException.
            _language = CopyValue(_raw, offset + 2, length);
            // Moves the offset past the 2-byte prefix and the language bytes, to the text length
            // prefix.
            offset += length + 2;

            // The input must be long enough to hold this prefix after the language, or indexing
            // here throws IndexOutOfRangeException.
            length = (_raw[offset] << 8) + _raw[offset + 1];
            if (length > 32769)
            {
                throw new IppException("IPP text length too large");
            }

            // Any bytes after the declared text length stay in _raw, so they still count for
            // equality and for GetDataBytes.
            _text = CopyValue(_raw, offset + 2, length);

            Encoding = encoding;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextWithLanguage"/> class.
        /// </summary>
        /// <param name="language">The language tag.</param>
        /// <param name="text">The text value.</param>
        /// <param name="encoding">The encoding.</param>
        /// <exception cref="IppException">
        /// Thrown when value is invalid.
        /// </exception>
        public TextWithLanguage(string language, string text, Encoding encoding)
        {
            // These limits count characters, not encoded bytes, so multi-byte text can encode to
            // more than 64 or 32769 bytes.
            if (language.Length > 64)
            {
                throw new IppException("IPP language length too large");
            }

            if (text.Length > 32769)
            {
                throw new IppException("IPP text length too large");
            }

            Encoding = encoding;
            _language = Encoding.GetBytes(language);
            _text = Encoding.GetBytes(text);
            // The wire form is the language length, the language, the text length and the text.
            // The (short) cast wraps around for lengths above 32767.
            _raw = ByteTool.GetRawBytes(BitConverter.GetBytes((short)_language.Length)).Concat(_language).Concat(ByteTool.GetRawBytes(BitConverter.GetBytes((short)_text.Length)).Concat(_text)).ToArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextWithLanguage"/> class.
        /// </summary>
        /// <param name="language">The language tag.</param>
        /// <param name="text">The text value.</param>
        /// <exception cref="IppException">
        /// Thrown when value is invalid.
        /// </exception>
        public TextWithLanguage(string language, string text)
            : this(language, text, DefaultEncoding)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TextWithLanguage"/> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public TextWithLanguage(TextWithLanguage other)
            : this(other.GetDataBytes(), other.Encoding)
        {
        }
        
        /// <summary>
        /// Deep copy of this text value.
        /// </summary>
        /// <returns>new text value.</returns>
        public virtual object Clone()
        {
            return new TextWithLanguage(this);
        }

        /// <summary>
        /// Returns a new array holding count bytes taken from src at srcOffset.
        /// </summary>
        private static byte[] CopyValue(byte[] src, int srcOffset, int count)
        {
            var dest = new byte[count];
            Buffer.BlockCopy(src, srcOffset, dest, 0, count);
            return dest;
        }

        /// <summary>
        /// Gets the language.
        /// </summary>
        public string Language => Encoding.GetString(_language, 0, _language.Length);

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string Text => Encoding.GetString(_text, 0, _text.Length);

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        public string ToString(Encoding encoding)
        {
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (encoding == null)
            {
                throw new ArgumentNullException(nameof(encoding));
            }

            var sb = new StringBuilder();
            sb.Append(encoding.GetString(_text, 0, _text.Length).Replace("[","\\["));
            // Prints as text[language], with "[" in the text escaped, so the suffix can be told
            // apart from the text.
            if (_language?.Length > 0)
            {
                sb.Append("[" + encoding.GetString(_language, 0, _language.Length) + "]");
            }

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
            return _raw;
        }

        /// <summary>
        /// Determines whether the specified <see cref="TextWithLanguage" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="TextWithLanguage" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="TextWithLanguage" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(TextWithLanguage other)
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
            return Equals(this, obj as TextWithLanguage);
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
            // Decodes both parts as UTF-16 only to get a hash; equal raw bytes always give the
            // same hash.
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
        public static bool operator ==(TextWithLanguage left, TextWithLanguage right)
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
        public static bool operator !=(TextWithLanguage left, TextWithLanguage right)
        {
            return !(left == right);
        }
        
        private static bool Equals(TextWithLanguage left, TextWithLanguage right)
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

            // Compares the raw bytes, so values with the same language and text but different
            // trailing bytes or different encodings are unequal.
            return left._raw.SequenceEqual(right._raw);
        }
    }
}
