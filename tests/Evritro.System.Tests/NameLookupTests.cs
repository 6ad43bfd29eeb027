/*
 * Tests name lookups on a [Flags] enum whose members carry [Name] attributes, plus a few string
 * helpers. Names map both ways, flag values list their set names, and IsSet requires every
 * requested bit. Blank strings count as missing, and slashes are trimmed or added.
 */
using System;

namespace Evritro.System.Tests
{
    public class NameLookupTests
    {
        [Flags]
        private enum Access
        {
            /// <summary>
            /// Execute has no Name, so its display name is the field name, but that name cannot be
            /// parsed back.
            /// </summary>
            [Name("none")] None = 0,
            [Name("read")] Read = 1,
            [Name("write")] Write = 2,
            [Name("read-write")] ReadWrite = 3,
            Execute = 4,
        }

        [Fact]
        public void NameAttributeMapsBothWays()
        {
            Assert.Equal("read-write", Access.ReadWrite.GetDisplayName());
            Assert.Equal("Execute", Access.Execute.GetDisplayName());
            // Matching ignores case: "READ-WRITE" finds the "read-write" name.
            Assert.True("READ-WRITE".TryGetEnumFromName<Access>(out var parsed));
            Assert.Equal(Access.ReadWrite, parsed);
            // Field names are not looked up, only [Name] values.
            Assert.False("Execute".TryGetEnumFromName<Access>(out _));
            // With int as the target type, text with a 0x prefix is read as hexadecimal, so "0x2"
            // gives 2.
            Assert.True("0x2".TryGetEnumFromName<int>(out var hex));
            Assert.Equal(2, hex);
        }

        [Fact]
        public void DisplayNamesListEverySetFlagOrTheZeroName()
        {
            // ReadWrite (3) includes Read (1), Write (2) and itself, listed in declared order.
            // None (0) is listed only for a zero value.
            Assert.Equal(new[] { "read", "write", "read-write" }, (Access.ReadWrite).GetDisplayNames());
            Assert.Equal(new[] { "none" }, Access.None.GetDisplayNames());
            // IsSet needs every bit of the argument: 3|4 = 7 holds all of 2|4 = 6, but Read (1)
            // lacks bit 2 of ReadWrite (3).
            Assert.True((Access.ReadWrite | Access.Execute).IsSet(Access.Write | Access.Execute));
            Assert.False(Access.Read.IsSet(Access.ReadWrite));
        }

        [Fact]
        public void StringHelpersTreatWhitespaceAsMissingAndTrimOneSlash()
        {
            Assert.True("  ".IsMissing());
            Assert.True(((string)null).IsMissing());
            Assert.True("a".IsPresent());
            // Only one trailing slash is removed, so a doubled "//" ends as a single "/".
            Assert.Equal("https://api.example/x/", "https://api.example/x//".RemoveTrailingSlash());
            Assert.Equal("/x", "x".EnsureLeadingSlash());
        }
    }
}
