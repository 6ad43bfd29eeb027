using System.Collections.Generic;
using System.Linq;

namespace System
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// True for a null sequence or one without elements; a string counts as a sequence of
        /// characters, so an empty string is empty too.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>
        /// Position of the first element equal to value by the comparer, or -1 when none is.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> source, T value, IEqualityComparer<T> comparer)
        {
            var index = 0;
            foreach (var item in source)
            {
                if (comparer.Equals(item, value))
                    return index;
                index++;
            }

            return -1;
        }

        /// <summary>
        /// Groups consecutive runs of elements with equal keys, keeping their order; a key that
        /// comes back after another key starts a new group.
        /// </summary>
        public static IEnumerable<IGrouping<TKey, TSource>> ChunkBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            Chunk<TKey, TSource> chunk = null;
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (chunk != null && !EqualityComparer<TKey>.Default.Equals(chunk.Key, key))
                {
                    yield return chunk;
                    chunk = null;
                }

                chunk = chunk ?? new Chunk<TKey, TSource>(key);
                chunk.Add(item);
            }

            if (chunk != null)
                yield return chunk;
        }

        private class Chunk<TKey, TSource> : List<TSource>, IGrouping<TKey, TSource>
        {
            public Chunk(TKey key)
            {
                Key = key;
            }

            public TKey Key { get; }
        }
    }
}
