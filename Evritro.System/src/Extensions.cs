/*
 * Inclusive range test: 5.Between(1, 5) and 1.Between(1, 5) are both true.
 */
namespace System
{
    public static class Extensions
    {
        public static bool Between<T>(this T actual, T lower, T upper) where T : IComparable<T>
        {
            return actual.CompareTo(lower) >= 0 &&
                   actual.CompareTo(upper) <= 0;
        }
    }
}
