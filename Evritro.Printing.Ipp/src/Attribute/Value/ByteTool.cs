/*
 * Static helpers that turn values into the byte layouts that the value types return from
 * GetDataBytes.
 */
using System;
using System.Collections.Generic;

namespace Evritro.Printing.Ipp.Attribute.Value
{
    public static class ByteTool
    {
        public static byte[] GetRawBytes(IEnumerable<byte> orig)
        {
            // Reverses BitConverter's byte order, so on a little-endian platform the result has
            // the most significant byte first.
            var list = new List<byte>(orig);
            list.Reverse();
            return list.ToArray();
        }

        public static byte[] GetRawBytes(DateTimeOffset date)
        {
            date = date.ToUniversalTime();
            var offset = date.Offset;
            var negative = offset < TimeSpan.Zero;
            if (negative)
                offset = offset.Negate();

            // After conversion to UTC the offset is zero, so the last three bytes are '+', 0, 0.
            // Milliseconds become tenths, so 750 ms gives 7.
            return new[]
            {
                (byte) (date.Year / 256), (byte) (date.Year % 256), (byte) date.Month, (byte) date.Day,
                (byte) date.Hour, (byte) date.Minute, (byte) date.Second, (byte) (date.Millisecond / 100),
                (byte) (negative ? '-' : '+'), (byte) offset.Hours, (byte) offset.Minutes
            };
        }
    }
}
