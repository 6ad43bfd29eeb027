/*
 * Null-checked accessors and value helpers for IPP attributes. The LinkedListNode overloads go
 * through ThrowArgumentNullException, which throws for a null node and returns its Value, so they
 * read like the attribute's own members. ValueTag, ValueCount, GetValueAt and TryGetValueAt work
 * on the attribute's value array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Attribute.Extensions
{

    public static class IppAttributeExtensions
    {
        public static IppAttributeTag Tag(this LinkedListNode<IppAttribute> attribute)
        {
            return attribute.ThrowArgumentNullException().Tag;
        }

        public static string Name(this LinkedListNode<IppAttribute> attribute)
        {
            return attribute.ThrowArgumentNullException().Name;
        }

        public static IIppAttributeValue[] Values(this LinkedListNode<IppAttribute> attribute)
        {
            return attribute.ThrowArgumentNullException().Values;
        }

        public static bool IsNamed(this LinkedListNode<IppAttribute> attribute, string name)
        {
            return attribute.ThrowArgumentNullException().IsNamed(name);
        }

        private static IppAttribute ThrowArgumentNullException(this LinkedListNode<IppAttribute> attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException(nameof(attribute));
            return attribute.Value;
        }

        public static IppAttributeTag ValueTag(this IppAttribute attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException(nameof(attribute));
            // With no values the attribute's own tag stands in; otherwise the first value's tag is
            // returned, even if later values carry other tags.
            return attribute.Values.IsNullOrEmpty() ? attribute.Tag : attribute.Values[0].Tag;
        }

        public static int ValueCount(this IppAttribute attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException(nameof(attribute));
            // A null value array counts as 0 values.
            return attribute.Values?.Length ?? 0;
        }

        public static T GetValueAt<T>(this IppAttribute attribute, int index)
        {
            if (attribute == null)
                throw new ArgumentNullException(nameof(attribute));
            // A null value array or an index outside 0 to Length - 1 throws
            // IndexOutOfRangeException; a value of another type fails in the cast below.
            if(attribute.Values == null || (index < 0) || (index >= attribute.Values.Length))
                throw new IndexOutOfRangeException();
            return (T)attribute.Values[index];
        }

        /// <summary>
        /// Returns false with default(T) for a null attribute or for any exception from GetValueAt,
        /// including a failed cast.
        /// </summary>
        public static bool TryGetValueAt<T>(this IppAttribute attribute, int index, out T value) where T : IIppAttributeValue
        {
            try
            {
                if (attribute != null)
                {
                    value = attribute.GetValueAt<T>(index);
                    return true;
                }
            }
            catch
            { }

            value = default(T);
            return false;
        }

        /// <summary>
        /// For a Collection, the result is true only when there is at least one value and every
        /// value has the BeginCollection tag. Any other attribute is true when it has more than one
        /// value, and a null attribute or null value array gives false.
        /// </summary>
        public static bool Is1SetOf(this IppAttribute attribute)
        {
            if (attribute is Collection collection)
                return !collection.Values.IsNullOrEmpty() && collection.Values.All(v => v.Tag == IppAttributeTag.BeginCollection);
            return attribute?.Values?.Length > 1;
        }

        public static string TagName(this IppAttribute attribute)
        {
            return attribute.Tag.Name();
        }

        public static bool IsEquivalentTo(this IppAttribute attribute, IppAttribute other)
        {
            return false;
        }
    }
}
