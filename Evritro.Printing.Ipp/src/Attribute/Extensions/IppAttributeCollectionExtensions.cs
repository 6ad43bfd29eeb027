/*
 * Builds, filters, validates and merges IPP attribute collections. The Add helpers wrap their
 * values in one attribute and return the collection so calls can chain. Every copy path ends in
 * the filter-based CopyAttributesFrom, which runs a per-attribute copy action; the name-list and
 * predicate overloads, Combine and Merge only build the filter or the action. ValidateAttribute
 * returns the attributes that fail, and the date helpers keep a seconds attribute and its "date-"
 * twin in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Attribute.Extensions
{
    public static class IppAttributeCollectionExtensions
    {
        // Integer is INTEGER
        public static IppAttributeCollection AddInteger(this IppAttributeCollection collection, IppAttributeTag group, string name, params int[] values)
        {
            // All values go into one attribute with this group and the Integer tag, so
            // AddInteger(group, "copies", 1, 2) adds one attribute holding two values, not two
            // attributes.
            collection.Add(new IppAttribute(group, IppAttributeTag.Integer, name, values));

            return collection;
        }

        // Integer is ENUM
        public static IppAttributeCollection AddEnum(this IppAttributeCollection collection, IppAttributeTag group, string name, params int[] values)
        {
            collection.Add(new IppAttribute(group, IppAttributeTag.Enum, name, values));

            return collection;
        }

        // Boolean is boolean...
        public static IppAttributeCollection AddBoolean(this IppAttributeCollection collection, IppAttributeTag group, string name, params bool[] values)
        {
            collection.Add(new IppAttribute(group, IppAttributeTag.Boolean, name, values));

            return collection;
        }

        // Date is Date....
        public static IppAttributeCollection AddDate(this IppAttributeCollection collection, IppAttributeTag group, string name, params System.DateTimeOffset[] values)
        {
            collection.Add(new IppAttribute(group, IppAttributeTag.Date, name, values));

            return collection;
        }

        /// <summary>
        /// Unlike the other Add helpers, the caller picks the value tag, since string values can be
        /// stored under several different value tags.
        /// </summary>
        public static IppAttributeCollection AddString(this IppAttributeCollection collection, IppAttributeTag group, string name, IppAttributeTag tag, params string[] values)
        {
            collection.Add(new IppAttribute(group, tag, name, values));

            return collection;
        }

        /// <summary>
        /// Name-list front end: a null or empty requestedAttributes list lets every name through,
        /// names in privateAttributes are always dropped, and a groupTag of 0 accepts any group.
        /// Example: requested ["copies", "sides"] with private ["sides"] copies only "copies".
        /// </summary>
        public static IppAttributeCollection CopyAttributesFrom(this IppAttributeCollection destination, IEnumerable<IppAttribute> source,
            string[] requestedAttributes = null, string[] privateAttributes = null, IppAttributeTag groupTag = 0, Action<IppAttributeCollection, IppAttribute> add = null)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));

            // An empty source returns the destination untouched before any filter is built.
            if (source.IsNullOrEmpty())
                return destination;

            return destination.CopyAttributesFrom(source,
                name => requestedAttributes.IsNullOrEmpty() || requestedAttributes.Contains(name),
                name => !privateAttributes.IsNullOrEmpty() && privateAttributes.Contains(name),
                groupTag,
                add);

        }

        /// <summary>
        /// Predicate front end that folds the group check and both name filters into one attribute
        /// filter; a name that is both private and requested is excluded.
        /// </summary>
        public static IppAttributeCollection CopyAttributesFrom(this IppAttributeCollection destination, IEnumerable<IppAttribute> source,
            Func<string, bool> isRequestedAttributeFilter, Func<string, bool> isPrivateAttributeFilter, IppAttributeTag groupTag = 0, Action<IppAttributeCollection, IppAttribute> copy = null)
        {
            if (isRequestedAttributeFilter == null)
                throw new ArgumentNullException(nameof(isRequestedAttributeFilter));
            if (isPrivateAttributeFilter == null)
                throw new ArgumentNullException(nameof(isPrivateAttributeFilter));
            destination.CopyAttributesFrom(source, a =>
            {
                // A nonzero groupTag rejects attributes from every other group before the name
                // filters run.
                if (groupTag != 0 && a.GroupTag != groupTag)
                    return false;
                return !isPrivateAttributeFilter(a.Name) && isRequestedAttributeFilter(a.Name);
            }, copy);

            return destination;
        }

        /// <summary>
        /// Core copy loop: each source attribute the filter accepts is handed to copy in source
        /// order. Because copy can be replaced, a caller can merge into existing entries instead of
        /// adding, as Merge does.
        /// </summary>
        public static IppAttributeCollection CopyAttributesFrom(this IppAttributeCollection destination, IEnumerable<IppAttribute> source,
            Func<IppAttribute, bool> filter, Action<IppAttributeCollection, IppAttribute> copy = null)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));
            // The default action adds the result of a.Clone() cast to IppAttribute rather than the
            // source instance itself.
            copy = copy ?? ((d, a) => d.Add(a.Clone() as IppAttribute));

            foreach (var ippAttribute in source.Where(filter))
                copy(destination, ippAttribute);
            return destination;
        }

        /// <summary>
        /// Returns the attributes of source that fail validation; an empty result means everything
        /// passed.
        /// </summary>
        public static IppAttributeCollection ValidateAttribute(this IppAttributeCollection source, IppAttributeTag groupTag, IppAttribute supported, IEnumerable<IppAttributeValidation> attributeValidationList)
        {
            // When supported lists allowed names, any attribute in groupTag whose name is not
            // among supported's values (compared by ToString) is returned at once, and the rule
            // checks are skipped.
            if(supported != null && !supported.Values.IsNullOrEmpty())
            {
                var supportedAttributeNames = supported.Values.Select(a => a.ToString()).ToArray();

                var unsupportedPresent = source
                    .Where(a => a.GroupTag == groupTag)
                    .Where(a => !supportedAttributeNames.Contains(a.Name))
                    .ToArray();

                if (!unsupportedPresent.IsNullOrEmpty())
                    return new IppAttributeCollection(unsupportedPresent);
            }

            // Rule phase: each rule looks up its attribute by name, and rules whose attribute is
            // absent are skipped, so a missing attribute is never reported here.
            var results = new IppAttributeCollection();

            foreach (IppAttributeValidation s in attributeValidationList)
            {
                var value = source.FindAttribute(s.Name, IppAttributeTag.Unsupported, IppAttributeTag.Unsupported);
                if (value == null)
                    continue;
                // The else-if chain reports an attribute at most once per rule, for the first
                // failing check. The checks are a wrong group, a value tag not in ValueTags, more
                // than one value when AllowMultipleValues is false, or Verify returning false; a
                // null Verify passes.
                if (value.GroupTag != groupTag)
                    results.Add(value);
                else if (!s.ValueTags.Contains(value.Tag))
                    results.Add(value);
                else if ((value.ValueCount() > 1) && !s.AllowMultipleValues)
                    results.Add(value);
                else if (!(s.Verify?.Invoke(value) ?? true))
                    results.Add(value);
            }
            return results;
        }

        /// <summary>
        /// Updates only attributes that already exist: name receives the time as Unix seconds under
        /// the Integer tag, and "date-" + name receives the same instant as a Date value. Example:
        /// "time-at-creation" also updates "date-time-at-creation". The UTC time is returned even
        /// when neither attribute exists.
        /// </summary>
        public static DateTime SetDate(this IppAttributeCollection source, string name, DateTimeOffset? time = null)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // A null time means now; converting to UTC first makes the seconds value and the Date
            // value describe the same instant.
            var date = (time ?? DateTimeOffset.UtcNow).ToUniversalTime();
            var attribute = source.FindAttribute(name, IppAttributeTag.Unsupported);
            if (attribute != null)
            {
                // The tag is overwritten so it matches the value type set below, whatever the
                // attribute held before.
                attribute.Tag = IppAttributeTag.Integer;
                attribute.Set(new[] {new Integer((int) date.ToUnixTimeSeconds())});
            }

            attribute = source.FindAttribute("date-" + name, IppAttributeTag.Unsupported);
            if (attribute == null) 
                return date.UtcDateTime;

            attribute.Tag = IppAttributeTag.Date;
            attribute.Set(new[] {new Value.Date(date)});

            return date.UtcDateTime;
        }

        /// <summary>
        /// Works like SetDate, but either attribute that is missing is created in the Job group, so
        /// both exist afterwards.
        /// </summary>
        public static DateTime AddOrSetDate(this IppAttributeCollection source, string name, DateTimeOffset? time = null)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            var date = (time ?? DateTimeOffset.UtcNow).ToUniversalTime();

            var attribute = source.FindAttribute(name) ?? source.Add(new IppAttribute(IppAttributeTag.Job, IppAttributeTag.Integer, name));
            attribute.Tag = IppAttributeTag.Integer;
            attribute.Set(new[] {new Integer((int) date.ToUnixTimeSeconds())});

            // name is reused for the "date-" twin, so the lookup and add below use the prefixed
            // name.
            name = "date-" + name;
            attribute = source.FindAttribute(name) ?? source.Add(new IppAttribute(IppAttributeTag.Job, IppAttributeTag.Date, name));
            attribute.Tag = IppAttributeTag.Date;
            attribute.Set(new[] {new Value.Date(date)});

            return date.UtcDateTime;
        }

        /// <summary>
        /// Groups attributes by GroupTag through ChunkBy, in collection order.
        /// </summary>
        public static IEnumerable<IGrouping<IppAttributeTag, IppAttribute>> ChunkByGroupTag(this IppAttributeCollection source)
        {
            return source.ChunkBy(k => k.GroupTag);
        }

        /// <summary>
        /// Adds from second only the attributes whose names first lacks; names already in first
        /// keep first's values. Example: first {a, b} and second {b, c} adds only c. When nothing
        /// is missing, first is returned without running the copy path.
        /// </summary>
        public static IppAttributeCollection Combine(this IppAttributeCollection first, IppAttributeCollection second, Action<IppAttributeCollection, IppAttribute> copy = null)
        {
            var firstNames = first.Select(a => a.Name);
            var missing = second
                .Select(a => a.Name)
                .Except(firstNames)
                .ToArray();

            // Passing missing as requestedAttributes copies every attribute of second that carries
            // a missing name, including repeats of that name.
            return missing.IsNullOrEmpty() ? first : first.CopyAttributesFrom(second, missing, add: copy);
        }

        /// <summary>
        /// Copies every attribute of second into first. A new name is added as a clone, and an
        /// existing name with the same group and value tag gets second's values appended. A
        /// same-named attribute with a different group or tag is dropped. Example: copies=1 in
        /// first and copies=2 in second, same group and tag, gives one copies attribute holding 1
        /// and 2.
        /// </summary>
        public static IppAttributeCollection Merge(this IppAttributeCollection first, IppAttributeCollection second, Action<IppAttributeCollection, IppAttribute> copy = null)
        {
            copy = copy ?? ((d, a) =>
            {
                // The lookup searches d, the destination as it grows, so an attribute added
                // earlier in this merge also receives later values of the same name.
                var existing = d.FindAttribute(a.Name);

                if (existing == null)
                {
                    d.Add(a.Clone() as IppAttribute);
                }
                else if (existing.GroupTag == a.GroupTag && existing.Tag == a.Tag)
                {
                    existing.Add(a.Values);
                }
            });

            return first.CopyAttributesFrom(second, add: copy);
        }

        /// <summary>
        /// Removes the attribute found by the name attributes-charset and returns the same
        /// collection for chaining.
        /// </summary>
        public static IppAttributeCollection StripCharset(this IppAttributeCollection collection)
        {
            collection.Remove(collection.FindAttribute("attributes-charset"));

            return collection;
        }

        public static IppAttributeCollection StripNaturalLanguage(this IppAttributeCollection collection)
        {
            collection.Remove(collection.FindAttribute("attributes-natural-language"));

            return collection;
        }
    }
}
