namespace Evritro.Printing.Ipp.Attribute.Value
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Represents a resolution attribute value.
    /// </summary>
    [DebuggerDisplay("CrossFeedResolution={CrossFeedResolution}, FeedDirection={FeedDirection}, Units={Units}")]
    public class Resolution : IIppAttributeValue, ICloneable, IEquatable<Resolution>
    {
        /// <summary>
        /// Virtual so a derived type can send the same 9-byte layout under a different tag.
        /// </summary>
        public virtual IppAttributeTag Tag { get; } = IppAttributeTag.Resolution;

        private byte[] _raw;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Resolution"/> class.
        /// </summary>
        /// <param name="value">The raw value.</param>
        /// <exception cref="IppException">Thrown when the value is invalid.</exception>
        public Resolution(byte[] value)
        {
            // The wire form is exactly two 4-byte integers plus one unit byte. A null value is
            // reported as length 0.
            if ((value?.Length ?? 0) != 9)
            {
                throw new IppException($"IPP value has incorrect length, expected 9 bytes got {value?.Length ?? 0}");
            }

            // The caller's array is kept as-is, so later changes to it show up in GetDataBytes.
            _raw = value;
            CrossFeedResolution = (((((value[0] << 8) | value[1]) << 8) | value[2]) << 8) | value[3];
            FeedDirection = (((((value[4] << 8) | value[5]) << 8) | value[6]) << 8) | value[7];
            Units = value[8];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Resolution"/> class.
        /// </summary>
        /// <param name="crossFeedResolution">The cross feed resolution.</param>
        /// <param name="feedDirection">The feed direction.</param>
        /// <param name="units">The units (3 = dpi, 4 = dpcm).</param>
        public Resolution(int crossFeedResolution, int feedDirection, byte units)
        {
            CrossFeedResolution = crossFeedResolution;
            FeedDirection = feedDirection;
            Units = units;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Resolution"/> class.
        /// </summary>
        /// <param name="value">The string value.</param>
        /// <exception cref="Exception">Thrown when the value is invalid.</exception>
        public Resolution(string value)
        {
            // The match is not anchored, so it can find a match inside a longer string. If there
            // is no match, the constructor returns and leaves all fields at zero without throwing.
            var match = ResolutionRegex.Match(value);
            if (!match.Success)
            {
                return;
            }

            // The regex allows an empty number, as in "dpi", and Convert.ToInt32 throws
            // FormatException on the empty string.
            CrossFeedResolution = Convert.ToInt32(match.Groups["x"].Value);
            // A single number means the same resolution in both directions; for example "300dpi"
            // gives 300x300.
            FeedDirection = match.Groups["y"].Success ? Convert.ToInt32(match.Groups["y"].Value) : CrossFeedResolution;
            // Any unit that is not "dpi" is stored as 4. The regex also accepts "dpc".
            Units = (match.Groups["unit"].Value == "dpi") ? (byte)3 : (byte)4;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Resolution"/> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public Resolution(Resolution other)
            : this(other.CrossFeedResolution, other.FeedDirection, other.Units)
        {
        }

        /// <summary>
        /// Deep copy of this resolution value.
        /// </summary>
        /// <returns>new resolution value.</returns>
        public object Clone()
        {
            return new Resolution(this);
        }

        /// <summary>
        /// Gets the cross feed resolution.
        /// </summary>
        public int CrossFeedResolution { get; }

        /// <summary>
        /// Gets the feed direction.
        /// </summary>
        public int FeedDirection { get; }

        /// <summary>
        /// Gets the units. 3 = dpi, 4 = dpcm.
        /// </summary>
        public byte Units { get; }

        /// <summary>
        /// The x and y groups use \d*, so they can match empty; the unit group accepts dpi, dpc or
        /// dpcm.
        /// </summary>
        private static readonly Regex ResolutionRegex = new Regex(@"(?<x>\d*)(x(?<y>\d*))?(?<unit>dp(i|cm?))", RegexOptions.Compiled);

        /// <summary>
        /// Any unit value other than 3, including 0 from a failed parse, prints as dpcm.
        /// </summary>
        private string UnitsToString => (Units == 3) ? "dpi" : "dpcm";

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            // Matches the parsing form: 600x600 dpi prints as "600dpi", and 600x1200 prints as
            // "600x1200dpi".
            return (CrossFeedResolution == FeedDirection)
                ? $"{CrossFeedResolution}{UnitsToString}"
                : $"{CrossFeedResolution}x{FeedDirection}{UnitsToString}";
        }
        
        /// <summary>
        /// Gets the raw bytes of the attribute value.
        /// </summary>
        /// <returns>the raw bytes of the attribute</returns>
        public byte[] GetDataBytes()
        {
            // Built once and cached: two 4-byte integers, with the same byte order the byte
            // constructor reads, followed by the unit byte, 9 bytes in total.
            return _raw ?? (_raw = ByteTool.GetRawBytes(BitConverter.GetBytes(CrossFeedResolution)).Concat(ByteTool.GetRawBytes(BitConverter.GetBytes(FeedDirection))).Concat(new [] { Units, }).ToArray());
        }

        /// <summary>
        /// Determines whether the specified <see cref="Resolution" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="Resolution" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Resolution" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(Resolution other)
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
            return Equals(this, obj as Resolution);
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
            return HashCodeBuilder.Combine(CrossFeedResolution, FeedDirection, Units);
        }
        
        /// <summary>
        /// Implements the == (equal) operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// <c>true</c> if the left value is equal to the right value; <c>false</c> otherwise.
        /// </returns>
        public static bool operator ==(Resolution left, Resolution right)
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
        public static bool operator !=(Resolution left, Resolution right)
        {
            return !(left == right);
        }
        
        /// <summary>
        /// Compares the decoded fields, so two values built differently but holding the same
        /// numbers are equal.
        /// </summary>
        private static bool Equals(Resolution left, Resolution right)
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

            return left.CrossFeedResolution == right.CrossFeedResolution
                   && left.FeedDirection == right.FeedDirection
                   && left.Units == right.Units;
        }
    }
}
