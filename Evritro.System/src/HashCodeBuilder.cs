using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace System
{
	/// <summary>
	/// Creates hashcodes.
	/// </summary>
	public static class HashCodeBuilder
	{
		/// <summary>
		/// Combines the values into a hashcode.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <returns>A hashcode of the values.</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static int Combine(params object[] values)
		{
			return Combine(values.AsEnumerable());
		}

		/// <summary>
		/// Combines the values into a hashcode.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="values">The values.</param>
		/// <returns>A hashcode of the values.</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static int Combine<T>(IEnumerable<T> values)
		{
			if (values == null)
			{
				throw new ArgumentNullException(nameof(values));
			}

			// Null elements contribute 0.
			return InternalCombineHashCodes(values.Select(x => x != null ? x.GetHashCode() : 0));
		}

		/// <summary>
		/// Combines the values into a hashcode.
		/// </summary>
		/// <param name="hashCodes">The hash codes.</param>
		/// <returns>A hashcode.</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static int CombineHashCodes(params int[] hashCodes)
		{
			return InternalCombineHashCodes(hashCodes.AsEnumerable());
		}

		/// <summary>
		/// Combines the values into a hashcode.
		/// </summary>
		/// <param name="hashCodes">The hash codes.</param>
		/// <returns>A hashcode.</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static int CombineHashCodes(IEnumerable<int> hashCodes)
		{
			if (hashCodes == null)
			{
				throw new ArgumentNullException(nameof(hashCodes));
			}

			return InternalCombineHashCodes(hashCodes);
		}

		private static int InternalCombineHashCodes(IEnumerable<int> hashCodes)
		{
			// An empty sequence gives 0. The sequence is enumerated twice, so it must yield the
			// same items each time.
			if (!hashCodes.GetEnumerator().MoveNext())
			{
				return 0;
			}

			// Seed 13, then hash = hash * 397 ^ next, wrapping on overflow when unchecked: (1, 2)
			// gives 5161 ^ 1 = 5160, then 5160 * 397 ^ 2 = 2048522.
			return hashCodes.Aggregate(13, (a, b) => (a * 397) ^ b);
		}
	}
}
