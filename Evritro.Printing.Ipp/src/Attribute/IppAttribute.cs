/*
 * Models one IPP attribute as a group tag, a value tag, a name and an array of typed values, and
 * keeps that array consistent as it is built, changed, checked and printed. The typed constructors
 * turn ints, bools, dates, URIs, ranges, resolutions, enums or strings into value objects, and
 * most of them funnel into the group/tag/name/values constructor, which drops null values. After
 * construction, Add and Set are the only members that extend or replace the value array; both
 * refuse unless Source is InMemory, store the values, then check that their tags form one
 * compatible family. Validate is a separate, stricter pass over the name and every value against
 * RFC 8011 limits. ToString renders the attribute, expanding collections and member attributes
 * recursively.
 */
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Text = Evritro.Printing.Ipp.Attribute.Value.Text;
using Enum = Evritro.Printing.Ipp.Attribute.Value.Enum;
using Boolean = Evritro.Printing.Ipp.Attribute.Value.Boolean;

namespace Evritro.Printing.Ipp.Attribute
{
    /// <summary>
    /// Collection and MemberName values are themselves IppAttribute instances, as the casts in the
    /// writers below show, so an attribute can nest other attributes as its values.
    /// </summary>
    [DebuggerDisplay("GroupTag={GroupTag}, Tag={Tag}, Name={Name}")]
    public class IppAttribute : IIppAttributeValue, ICloneable
    {
        /// <summary>
        /// Built through the private parameterless constructor, so its name is null and its value
        /// tag is the default, and _values stays null; the Values getter turns that null into an
        /// empty array.
        /// </summary>
        public static IppAttribute Separator = new IppAttribute();

        /// <summary>
        /// https://tools.ietf.org/html/rfc8011#section-5.1.10
        /// </summary>
        private static readonly Regex MimetypeRegex = new Regex(
            @"([-a-zA-Z0-9!#$&.+^_]{1,127})/([-a-zA-Z0-9!#$&.+^_]{1,127})(;\s*([-a-zA-Z0-9!#$&.+^_]{1,127}=([-a-zA-Z0-9!#$&.+^_]{1,127}|""[^""]*"")))*",
            RegexOptions.Compiled);

        /// <summary>
        /// Shared static instance for the printer group: a rangeOfInteger copies-supported
        /// attribute whose single range runs from 1 to 1.
        /// </summary>
        public static readonly IppAttribute DefaultCopyRange = new IppAttribute(
            IppAttributeTag.Printer,
            IppAttributeTag.RangeOfInteger,
            "copies-supported",
            new Value.Range(1, 1));
        
        /// <summary>
        /// Backing store for the values. Values hands out this same array, so callers that edit its
        /// elements change the attribute.
        /// </summary>
        private IIppAttributeValue[] _values;
        /// <summary>
        /// Holds the interned name; the Name setter also recomputes Is1SetOf whenever it is
        /// assigned.
        /// </summary>
        private string _name;

        /// <summary>
        /// Copy constructor used by Clone. Every value is cloned rather than shared, and the copy
        /// is always marked InMemory, so Add and Set work on it even when the source attribute came
        /// from storage.
        /// </summary>
        public IppAttribute(IppAttribute other)
        {
            Name = other.Name;
            GroupTag = other.GroupTag;
            Tag = other.Tag;
            _values = other._values.Select(a => a.Clone() as IIppAttributeValue).ToArray();
            Source = IppAttributeSource.InMemory;
            // Must run after Name is assigned: the Name setter recomputes Is1SetOf from the name
            // list, and this line puts back the source's own flag over that result.
            Is1SetOf = other.Is1SetOf;
        }

        /// <summary>
        /// Creates a copy of the attribute with cloned values.
        /// </summary>
        public virtual object Clone()
        {
            return new IppAttribute(this);
        }

        /// <summary>
        /// Clone shortcut
        /// </summary>
        public IppAttribute CopyAttribute()
        {
            return (IppAttribute)Clone();
        }

        /// <summary>
        /// The tag must be Integer or Enum; any tag other than Integer turns each int into an Enum
        /// value. A null array reaches the main constructor as null and yields an attribute with no
        /// values.
        /// </summary>
        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, string name, params int[] values)
            : this(
                group,
                tag.ThrowIfNotSupported(a => a == IppAttributeTag.Integer || a == IppAttributeTag.Enum),
                name,
                values?.Select(a => (tag != IppAttributeTag.Integer ? (IIppAttributeValue)new Enum(a) : new Integer(a))).ToArray())
        {
        }

        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, string name, params bool[] values)
            : this(
                group,
                tag.ThrowIfNotSupported(a => a == IppAttributeTag.Boolean),
                name,
                values?.Select(a => new Boolean(a)).ToArray())
        {
        }

        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, string name, params DateTimeOffset[] values)
            : this(
               group,
               tag.ThrowIfNotSupported(a => a == IppAttributeTag.DateTime),
               name,
               values?.Select(a => new Date(a)).ToArray())
        {
        }

        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, string name, params System.Uri[] values)
            : this(
                group,
                tag.ThrowIfNotSupported(a => a == IppAttributeTag.Uri),
                name,
                values?.Select(a => new Value.Uri(a.ToString())).ToArray())
        {
        }

        /// <summary>
        /// Unlike the int, bool, date and URI variants, a null array is not tolerated here: LINQ's
        /// OfType throws ArgumentNullException before the main constructor runs.
        /// </summary>
        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, string name, params Resolution[] values)
            : this(
                group,
                tag.ThrowIfNotSupported(a => a == IppAttributeTag.Resolution),
                name,
                values.OfType<IIppAttributeValue>().ToArray())
        {
        }

        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, string name, params Value.Range[] values)
            : this(
                group,
                tag.ThrowIfNotSupported(a => a == IppAttributeTag.RangeOfInteger),
                name,
                values.OfType<IIppAttributeValue>().ToArray())
        {
        }

        /// <summary>
        /// Each Enum argument is wrapped in a new Enum built from it rather than stored as it was
        /// passed.
        /// </summary>
        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, string name, params Enum[] values)
            : this(
                group,
                tag.ThrowIfNotSupported(a => a == IppAttributeTag.Enum),
                name,
                values?.Select(a => (IIppAttributeValue)new Enum(a)).ToArray())
        {
        }
        
        /// <summary>
        /// First creates an empty attribute through the three-argument constructor, then converts
        /// the strings and appends them with Add, so GroupTag, Tag and Name are already set, and
        /// the Add tag check and Source check apply. A null array reaches Add as null and returns
        /// after the Source check.
        /// </summary>
        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, string name, params String[] values)
            : this(group, tag, name)
        {
            Add(
                values?.Select<string, IIppAttributeValue>(
                    v =>
                    {
                        // Chooses the value type from the constructor's tag argument, not from a
                        // property. Strings are parsed by each value type's own constructor, so a
                        // string that does not parse fails there and the attribute is never
                        // created.
                        switch (tag)
                        {
                            case IppAttributeTag.Integer:
                                return new Integer(v);
                            case IppAttributeTag.Enum:
                                // Enum values are parsed with the attribute name as well as the
                                // string, so the same text can map to different enum values under
                                // different attribute names.
                                return new Enum(name, v);
                            case IppAttributeTag.Boolean:
                                return new Boolean(v);
                            case IppAttributeTag.DateTime:
                                return new Date(v);
                            case IppAttributeTag.TextWithoutLanguage:
                                return new Text(v);
                            case IppAttributeTag.NameWithoutLanguage:
                                return new Name(v);
                            case IppAttributeTag.ReservedString:
                                return new ReservedString(v);
                            case IppAttributeTag.Keyword:
                                return new Keyword(v);
                            case IppAttributeTag.Uri:
                                return new Value.Uri(v);
                            case IppAttributeTag.UriScheme:
                                return new UriScheme(v);
                            case IppAttributeTag.Charset:
                                return new Charset(v);
                            case IppAttributeTag.NaturalLanguage:
                                return new Language(v);
                            case IppAttributeTag.MimeMediaType:
                                return new Mimetype(v);
                            case IppAttributeTag.TextWithLanguage:
                                // With-language tags always get the language "en"; there is no way
                                // to pass another language through this overload.
                                return new TextWithLanguage("en", v);
                            case IppAttributeTag.NameWithLanguage:
                                return new NameWithLanguage("en", v);
                            case IppAttributeTag.OctetString:
                                return new OctetString(Encoding.UTF8.GetBytes(v));
                            case IppAttributeTag.RangeOfInteger:
                                return new Value.Range(v);
                            case IppAttributeTag.Resolution:
                                return new Resolution(v);
                            default:
                                // Tags not listed above keep the string's UTF-8 bytes under the
                                // original tag, so even unrecognised tags produce a value.
                                return new UnknownAttributeTag(tag, Encoding.UTF8.GetBytes(v));
                        }
                    }).ToArray()
                    );
        }

        /// <summary>
        /// Builds an attribute from raw bytes: a null or zero-length name becomes string.Empty, and
        /// the value bytes are passed with the tag to IppAttributeValueFactory, which picks the
        /// value type.
        /// </summary>
        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, byte[] name, byte[] value = null)
            : this(
                group,
                tag,
                name != null && name.Length > 0 ? Encoding.UTF8.GetString(name)
                        : string.Empty,
                IppAttributeValueFactory.CreateAttributeValue(tag, value))
        {
        }

        /// <summary>
        /// Produces an attribute with no values, for callers that fill it later through Add or Set.
        /// </summary>
        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, string name)
            : this(group, tag, name, new IIppAttributeValue[] {})
        {
        }

        /// <summary>
        /// Marks where a group starts when it holds no attributes; its Zero value tag keeps it off
        /// the wire.
        /// </summary>
        public IppAttribute(IppAttributeTag group)
            : this(group, IppAttributeTag.Zero, string.Empty)
        {
        }

        /// <summary>
        /// Target of most other constructors. The group may be Zero or any group tag, while
        /// SetGroupTag later rejects Zero. Null entries are filtered out and a null array becomes
        /// an empty one, so _values is never null after this constructor runs.
        /// </summary>
        public IppAttribute(IppAttributeTag group, IppAttributeTag tag, string name, params IIppAttributeValue[] values)
        {
            GroupTag = group.ThrowIfNotSupported(a => a == IppAttributeTag.Zero || a.IsGroup());
            Tag = tag;
            Name = name;
            _values = values?.Where(v => v != null).ToArray() ?? new IIppAttributeValue[0];
        }

        /// <summary>
        /// Used only for Separator; it leaves every property at its default and _values null.
        /// </summary>
        private IppAttribute()
        {

        }

        /// <summary>
        /// Group tag of attribute
        /// </summary>
        public IppAttributeTag GroupTag { get; set; }

        /// <summary>
        /// Value tag of attribute
        /// </summary>
        public virtual IppAttributeTag Tag { get; set; }

        /// <summary>
        /// Set from the name by the Name setter and by the copy constructor; SetOfPrefix does not
        /// read it but asks IppAttributeExtensions.Is1SetOf.
        /// </summary>
        public bool Is1SetOf { get; set; }

        /// <summary>
        /// Left at the enum's default by the constructors, except the copy constructor, which sets
        /// InMemory; SetSource and any successful Add or Set change it.
        /// </summary>
        public IppAttributeSource Source { get; private set; }

        public string Name
        {
            get { return _name; }
            set
            {
                // Interning lets attributes with equal names share one string instance; a null
                // name is stored as null without interning.
                _name = value == null ? value : String.Intern(value);
                // The lookup in the 1setOf name list ignores case using the current culture, while
                // IsNamed compares ordinally, so the two can differ for culture-sensitive letters.
                Is1SetOf = IppConstants.AttributeNames.OneSetOf.Contains(_name, StringComparer.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Never returns null, even for Separator, whose _values is never assigned.
        /// </summary>
        public IIppAttributeValue[] Values { get { return _values ?? new IIppAttributeValue[0]; } }

        public bool IsNamed(string name)
        {
            // Ordinal, case-insensitive comparison: "Copies" matches "copies"; a null Name matches
            // only a null argument.
            return StringComparer.OrdinalIgnoreCase.Equals(Name, name);
        }

        /// <summary>
        /// Appends values, unlike Set, which replaces them. The Source check runs before the null
        /// or empty check, so even an empty call throws on an attribute that is not held in memory.
        /// </summary>
        public void Add(params IIppAttributeValue[] values)
        {
            EnsureAttributeSourceIsPersistedStorage();

            if (values == null || values.Length == 0)
                return;

            // 1setOf case
            if (Tag == IppAttributeTag.BegCollection
                && values.All(v => v.Tag == Tag)
                && _values.Any(v => v.Tag != Tag))
            {
                // When a collection attribute already holds member attributes and all incoming
                // values are collections, the existing members are first wrapped into one
                // Collection so that every entry becomes a collection. For example, members [a, b]
                // plus an added collection c become [Collection{a, b}, c].
                _values = new IIppAttributeValue[] { new Value.Collection(GroupTag, string.Empty, _values) };
            }

            Source = IppAttributeSource.InMemory;

            // Grows the array in place and copies the new values to the end; unlike the
            // constructor, null entries in the argument are kept.
            int index = _values.Length;
            Array.Resize(ref _values, index + values.Length);
            Array.Copy(values, 0, _values, index, values.Length);

            // Collection and member-name attributes are checked against the tag ValueTag() reports
            // instead of their own structural tag. The check runs after the values are stored, so
            // a throw leaves the appended values in the attribute.
            if (Tag == IppAttributeTag.BegCollection || Tag == IppAttributeTag.MemberAttrName)
                ValidateValueTags(this.ValueTag());
            else
                ValidateValueTags(Tag);
        }

        /// <summary>
        /// Replaces every value and returns this for chaining. The array is stored before the tag
        /// check, so when validation throws the attribute already holds the new values. A null
        /// array makes Where throw ArgumentNullException.
        /// </summary>
        public IppAttribute Set(params IIppAttributeValue[] values)
        {
            EnsureAttributeSourceIsPersistedStorage();

            Source = IppAttributeSource.InMemory;
            _values = values.Where(v => v != null).ToArray();

            if (Tag == IppAttributeTag.BegCollection || Tag == IppAttributeTag.MemberAttrName)
                ValidateValueTags(this.ValueTag());
            else
                ValidateValueTags(Tag);

            return this;
        }

        /// <summary>
        /// Checks that every stored value fits the expected tag, where related tags count as one
        /// family. A keyword attribute may hold a nameWithoutLanguage value, and an integer
        /// attribute may hold a rangeOfInteger value. An integer attribute holding an enum value
        /// throws.
        /// </summary>
        private void ValidateValueTags(IppAttributeTag expectedTag)
        {
            Func<IppAttributeTag, bool> tagShouldBe = (tag) => tag == expectedTag;

            // The range test relies on the numeric order of IppAttributeTag: every tag numbered
            // from TextWithoutLanguage to MimeMediaType counts as string-like.
            if (expectedTag == IppAttributeTag.TextWithLanguage
                || expectedTag == IppAttributeTag.NameWithLanguage
                || (expectedTag >= IppAttributeTag.TextWithoutLanguage && expectedTag <= IppAttributeTag.MimeMediaType)  // text, name, keyword, uri, uriScheme, ...
                )
            {
                tagShouldBe = (tag) => (tag == IppAttributeTag.TextWithLanguage
                                || tag == IppAttributeTag.NameWithLanguage
                                || (tag >= IppAttributeTag.TextWithoutLanguage && tag <= IppAttributeTag.MimeMediaType)  // text, name, keyword, uri, uriScheme, ...
                                );
            }

            // Only Integer and RangeOfInteger are paired; every other tag, Enum included, needs an
            // exact match.
            if (expectedTag == IppAttributeTag.Integer || expectedTag == IppAttributeTag.RangeOfInteger)
            {
                tagShouldBe = (tag) => (tag == IppAttributeTag.Integer || tag == IppAttributeTag.RangeOfInteger);
            }

            if (!_values.All(v => tagShouldBe(v.Tag)))
                throw new IppException("IPP 1setOf attribute with incompatible value tags");
        }

        /// <summary>
        /// Any exception from Set, including the Source check and a null array, becomes false with
        /// attribute set to null. On success, attribute is this same instance, not a copy.
        /// </summary>
        public bool TrySet(out IppAttribute attribute, params IIppAttributeValue[] values)
        {
            try
            {
                attribute = Set(values);
                return true;
            }
            catch
            {
                attribute = null;
                return false;
            }
        }

        /// <summary>
        /// Used when data are read from persistent storage, i.e. read or reference-able attributes context.
        /// Effect: <see cref="Set"/> method calls are not possible (NotSupportedException) since the update of file would bring
        /// unwanted results. New attribute should be copied for the modification, see <see cref="IppAttribute.CopyAttribute"/>
        /// </summary>
        /// <param name="source">Attribute source </param>
        public IppAttribute SetSource(IppAttributeSource source)
        {
            Source = source;
            return this;
        }

        /// <summary>
        /// Attribute group tag
        /// </summary>
        /// <param name="tag">Group tag to set</param>
        /// <returns>This</returns>
        public IppAttribute SetGroupTag(IppAttributeTag tag)
        {
            // Only real group tags pass; Zero, which the constructors accept, is rejected here
            // with ArgumentException.
            if (!tag.IsGroup())
                throw new ArgumentException(string.Format("Tag '{0}' is not a group tag", tag), nameof(tag));

            GroupTag = tag;
            return this;
        }

        /// <summary>
        /// Despite its name, throws unless Source is exactly InMemory, so attributes marked with
        /// any other source cannot have values added or set.
        /// </summary>
        private void EnsureAttributeSourceIsPersistedStorage()
        {
            if (Source != IppAttributeSource.InMemory)
            {
                throw new NotSupportedException("Only attributes held in memory can be changed, copy attribute '" + Name + "' first `var x = a.CopyAttribute().SetSource(IppAttributeSource.InMemory)...`");
            }
        }

        /// <summary>
        /// Converts the strings with the same mapping as the string constructor, but reads the
        /// current Tag and Name, so changing Tag first changes how strings are parsed. The result
        /// goes through Set, so the Source check and tag validation apply.
        /// </summary>
        public void Set(params String[] values)
        {
            Set(values?.Select<string, IIppAttributeValue>(
                    v =>
                    {
                        switch (Tag)
                        {
                            case IppAttributeTag.Integer:
                                return new Integer(v);
                            case IppAttributeTag.Enum:
                                return new Enum(Name, v);
                            case IppAttributeTag.Boolean:
                                return new Boolean(v);
                            case IppAttributeTag.DateTime:
                                return new Date(v);
                            case IppAttributeTag.TextWithoutLanguage:
                                return new Text(v);
                            case IppAttributeTag.NameWithoutLanguage:
                                return new Name(v);
                            case IppAttributeTag.ReservedString:
                                return new ReservedString(v);
                            case IppAttributeTag.Keyword:
                                return new Keyword(v);
                            case IppAttributeTag.Uri:
                                return new Value.Uri(v);
                            case IppAttributeTag.UriScheme:
                                return new UriScheme(v);
                            case IppAttributeTag.Charset:
                                return new Charset(v);
                            case IppAttributeTag.NaturalLanguage:
                                return new Language(v);
                            case IppAttributeTag.MimeMediaType:
                                return new Mimetype(v);
                            case IppAttributeTag.TextWithLanguage:
                                return new TextWithLanguage("en", v);
                            case IppAttributeTag.NameWithLanguage:
                                return new NameWithLanguage("en", v);
                            case IppAttributeTag.OctetString:
                                return new OctetString(Encoding.UTF8.GetBytes(v));
                            case IppAttributeTag.RangeOfInteger:
                                return new Value.Range(v);
                            case IppAttributeTag.Resolution:
                                return new Resolution(v);
                            default:
                                return new UnknownAttributeTag(Tag, Encoding.UTF8.GetBytes(v));
                        }
                    }).ToArray()
                );
        }

        /// <summary>
        /// Reports false for any failure: parse errors in a value constructor, the Source check,
        /// tag validation, or a null array reaching Set.
        /// </summary>
        public bool TrySet(params String[] values)
        {
            try
            {
                Set(values);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override String ToString()
        {
            return ToString("");
        }

        /// <summary>
        /// A collection that is not a 1setOf prints as "name (tag) = {member=value ...}";
        /// everything else prints as "name (1setOf tag) = v1,v2", with the prefix only for 1setOf
        /// attributes. The indent is placed only before the first line.
        /// </summary>
        public string ToString(string indent)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // The cast works because Value.Collection derives from IppAttribute.
            var collection = this as Value.Collection;

            if (collection != null && !IppAttributeExtensions.Is1SetOf(collection))
            {
                stringBuilder.Append($"{indent}{collection.Name} ({collection.TagName()}) = ");
                WriteAttributeCollection(stringBuilder, collection);
                return stringBuilder.ToString();
            }

            stringBuilder.AppendFormat($"{indent}{Name} ({IppAttribute.SetOfPrefix(this)}{this.TagName()}) = ");
            WriteAttributeString(stringBuilder, this);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Prints the members of a collection as name=value pairs separated by single spaces and
        /// wrapped in braces, for example {media-type=plain media-source=main}. Values that are not
        /// IppAttribute instances are skipped.
        /// </summary>
        private static void WriteAttributeCollection(StringBuilder stringBuilder, IppAttribute collection)
        {
            stringBuilder.Append("{");

            var members = collection.Values.OfType<IppAttribute>().ToArray();
            var lastAttribute = members.LastOrDefault();

            foreach (var member in members)
            {
                stringBuilder.Append(member.Name + "=");
                WriteAttributeString(stringBuilder, member);
                // Compares each member with the last element so no space is written after the
                // final pair; an empty collection prints as {}.
                if (member != lastAttribute)
                    stringBuilder.Append(" ");
            }

            stringBuilder.Append("}");
        }

        /// <summary>
        /// Writes the values separated by commas with no spaces, recursing into nested collections
        /// and member attributes.
        /// </summary>
        private static void WriteAttributeString(StringBuilder stringBuilder, IppAttribute attribute)
        {
            var lastValue = attribute.Values.LastOrDefault();

            foreach (var value in attribute.Values)
            {
                // Pattern cases are tried in order and the first match wins; Collection and
                // MemberName both derive from IppAttribute, so they must stay above the general
                // IppAttribute case to keep their braces and name= prefix. A value matching no
                // case writes nothing but still gets its comma.
                switch (value)
                {
                    case Enum e:
                        stringBuilder.Append(e.EnumString(attribute));
                        break;
                    case Integer i:
                        // Invariant culture keeps digits and the minus sign the same on every
                        // machine.
                        stringBuilder.Append(i.Value.ToString(CultureInfo.InvariantCulture));
                        break;
                    case Boolean b:
                        // Lower-cased so booleans print as true or false.
                        stringBuilder.Append(b.Value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                        break;
                    case Value.Range r:
                        stringBuilder.Append(r);
                        break;
                    case Resolution r:
                        stringBuilder.Append(r);
                        break;
                    case Date date:
                        stringBuilder.Append(date);
                        break;
                    case Text t:
                        stringBuilder.Append(t);
                        break;
                    case TextWithLanguage tl:
                        stringBuilder.Append(tl);
                        break;
                    case OctetString o:
                        stringBuilder.Append(o);
                        break;
                    case UnknownAttributeTag u:
                        // Only the tag's name is written; the raw bytes of an unknown tag never
                        // appear in the text.
                        stringBuilder.Append(u.Tag.Name());
                        break;
                    case Value.Collection c:
                        WriteAttributeCollection(stringBuilder, c);
                        break;
                    case Value.MemberName m:
                        stringBuilder.Append(m.Name + "=");
                        WriteAttributeString(stringBuilder, m);
                        break;
                    case IppAttribute a:
                        WriteAttributeString(stringBuilder, a);
                        break;
                }

                if (!ReferenceEquals(value, lastValue))
                    stringBuilder.Append(",");
            }
        }

        /// <summary>
        /// Checks the attribute name and each of its values (<see cref="ValidateValue"/>).
        /// </summary>
        public void Validate()
        {
            // Attributes with no name, such as plain values inside a collection, skip both the
            // name and the value checks.
            if (String.IsNullOrWhiteSpace(Name))
                return; // value of collection item has only value

            // check name
            if (!Name.All(a => Char.IsLetterOrDigit(a) || a == '-' || a == '.' || a == '_'))
            {
                throw new IppException("\"" + Name + "\": Bad attribute name - invalid character (RFC 8011 section 5.1.4).");
            }

            // A name of exactly 256 characters is accepted; 257 fails.
            if (Name.Length > 256)
            {
                throw new IppException($"\"{Name}\": Bad attribute name - bad length {Name.Length} (RFC 8011 section 5.1.4).");
            }

            foreach (var value in this.Values)
            {
                ValidateValue(value);
            }
        }

        /// <summary>
        /// On success the message stays null; on failure it holds the message of whatever exception
        /// Validate threw, not only IppException.
        /// </summary>
        public bool TryValidate(out string message)
        {
            message = null;

            try
            {
                Validate();
                return true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }

        private void ValidateValue(IIppAttributeValue value)
        {
            // Stricter than ValidateValueTags: the value tag must equal ValueTag() exactly, with
            // none of the families that Add and Set allow.
            var expected = this.ValueTag();

            if (value.Tag != expected)
            {
                throw new IppException($"\"{Name}\": Bad value incorrect tag {Tag}, {value.ToString()}");
            }

            // now check other value specifics
            switch (value)
            {
                case Enum enu:
                    // Enum values must be at least 1; zero and negative values are rejected.
                    if (enu.Value <= 0)
                    {
                        throw new IppException($"\"{Name}\": Bad enum value {enu.Value} - out of range (RFC 8011 section 5.1.5).");
                    }
                    break;

                case OctetString o:
                    // The length limit applies to the string form of the octetString, not to a
                    // byte count; 1023 characters pass, 1024 fail.
                    if (o.ToString().Length > 1023)
                    {
                        throw new IppException($"\"{Name}\": Bad octetString value - bad length {o.ToString().Length} (RFC 8011 section 5.1.20).");
                    }
                    break;
                case Resolution res:
                    {
                        // Both resolutions must be positive, and units must be 3 or 4; any other
                        // units value is rejected.
                        if (res.CrossFeedResolution <= 0)
                        {
                            throw new IppException(string.Format("\"{0}\": Bad resolution value {1} - cross feed resolution must be positive (RFC 8011 section 5.1.16).", Name, res));
                        }
                        if (res.FeedDirection <= 0)
                        {
                            throw new IppException(string.Format("\"{0}\": Bad resolution value {1} - feed resolution must be positive (RFC 8011 section 5.1.16).", Name, res));
                        }
                        if (res.Units != 3
                            && res.Units != 4)
                        {
                            throw new IppException(string.Format("\"{0}\": Bad resolution value {1} -  bad units value (RFC 8011 section 5.1.16).", Name, res));
                        }
                    }
                    break;
                case Value.Range r:
                    {
                        // Equal bounds are allowed, so a 1-1 range such as DefaultCopyRange
                        // passes; only lower greater than upper fails.
                        if (r.Lower > r.Upper)
                        {
                            throw new IppException($"\"{Name}\": Bad rangeOfInteger value {r.Lower}-{r.Upper} - lower greater than upper (RFC 8011 section 5.1.14).");
                        }
                    }
                    break;
                case Value.Collection c:
                    // Validates each member attribute in turn; members with blank names return at
                    // once, and the first failing member stops the walk.
                    foreach (var a in c.Values.OfType<IppAttribute>().ToArray())
                        a.Validate();
                    break;
                case TextWithLanguage twl:
                    // Measured on the string form of the value; 1024 characters pass, 1025 fail.
                    if (twl.ToString().Length > 1024)
                    {
                        throw new IppException($"\"{Name}\": Bad text value \"{twl}\" - bad length {twl.ToString().Length} (RFC 8011 section 5.1.2).");
                    }
                    break;
                case Keyword k:
                    {
                        // Keywords follow the same character and length rules as attribute names
                        // above.
                        if (!k.Value.All(a => Char.IsLetterOrDigit(a) || a == '-' || a == '.' || a == '_'))
                        {
                            throw new IppException("\"" + Name + "\": Bad keyword value - invalid character (RFC 8011 section 5.1.4).");
                        }

                        if (k.Value.Length > 256)
                        {
                            throw new IppException($"\"{Name}\": Bad keyword value \"{k.Value}\" - bad length {k.Value.Length} (RFC 8011 section 5.1.4).");
                        }
                    }
                    break;
                case Value.Uri u:
                    {
                        // The when filter lets the specific IppExceptions thrown inside pass
                        // through unchanged, while any other exception, such as one raised on a
                        // null Value, is reported as a bad URI.
                        try
                        {
                            if (u.Value.Length > 1024)
                            {
                                throw new IppException($"\"{Name}\": Bad URI value \"{u.Value}\" - bad length {u.Value.Length} (RFC 8011 section 5.1.6).");
                            }

                            // RelativeOrAbsolute means a relative reference such as "jobs/1" is
                            // accepted as well as a full URI.
                            if (!System.Uri.IsWellFormedUriString(u.Value, UriKind.RelativeOrAbsolute))
                            {
                                throw new IppException("\"" + Name + "\": Bad URI value \"" + u.Value + "\" (RFC 8011 section 5.1.6).");
                            }
                        }
                        catch (Exception exi) when (!(exi is IppException))
                        {
                            throw new IppException("\"" + Name + "\": Bad URI value \"" + u.Value + "\" (RFC 8011 section 5.1.6).");
                        }
                    }
                    break;
                case UriScheme us:
                    {
                        // https://tools.ietf.org/html/rfc8011#section-5.1.7
                        if (!us.Value.All(a => Char.IsLetterOrDigit(a) || a == '-' || a == '.' || a == '+'))
                        {
                            throw new IppException("\"" + Name + "\": Bad uriScheme value - invalid character (RFC 8011 section 5.1.7).");
                        }
                        if (us.Value.Length > 64)
                        {
                            throw new IppException($"\"{Name}\": Bad uriScheme value \"{us.Value}\" - bad length {us.Value.Length} (RFC 8011 section 5.1.7).");
                        }
                    }
                    break;
                case Charset cs:
                    {
                        try
                        {
                            if (cs.Value.Length > 64)
                            {
                                throw new IppException($"\"{Name}\": Bad charset value \"{cs.Value}\" - bad length {cs.Value.Length} (RFC 8011 section 5.1.8).");
                            }

                            // Encoding.GetEncoding throws for a name it does not recognise; that
                            // exception is caught below and reported as an unsupported or invalid
                            // charset.
                            var t = Encoding.GetEncoding(cs.Value);
                        }
                        catch (Exception exi) when (!(exi is IppException))
                        {
                            throw new IppException("\"" + Name + "\": Bad charset value \"" + cs.Value + "\" - not supported or is invalid (RFC 8011 section 5.1.8).");
                        }
                    }
                    break;
                case Mimetype mt:
                    {
                        // https://tools.ietf.org/html/rfc8011#section-5.1.10
                        if (!MimetypeRegex.IsMatch(mt.Value))
                        {
                            throw new IppException("\"" + Name + "\": Bad mimeMediaType value \"" + mt.Value + "\" - bad characters (RFC 8011 section 5.1.10).");
                        }
                        if (mt.Value.Length > 256)
                        {
                            throw new IppException($"\"{Name}\": Bad mimeMediaType value \"{mt.Value}\" - bad length {mt.Value.Length} (RFC 8011 section 5.1.10).");
                        }
                    }
                    break;
                case Language l:
                    {
                        try
                        {
                            if (l.Value.Length > 64)
                            {
                                throw new IppException($"\"{Name}\": Bad naturalLanguage value \"{l.Value}\" - bad length {l.Value.Length} (RFC 8011 section 5.1.9).");
                            }

                            // The CultureInfo constructor throws for a name it cannot resolve, and
                            // that exception becomes an IppException below, so a language passes
                            // only if it is a known culture name of at most 64 characters.
                            var t = new CultureInfo(l.Value, false);
                        }
                        catch (Exception exi) when (!(exi is IppException))
                        {
                            throw new IppException("\"" + Name + "\": Bad naturalLanguage value \"" + l.Value + "\" - not supported or is invalid (RFC 8011 section 5.1.9).");
                        }
                    }
                    break;
                case Text t:
                    {
                        // Applies to text values that are not TextWithLanguage; 1024 characters
                        // pass, 1025 fail.
                        if (t.Value.Length > 1024)
                        {
                            throw new IppException($"\"{Name}\": Bad text value \"{t.Value}\" - bad length {t.Value.Length} (RFC 8011 section 5.1.3).");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Supplies the "1setOf " prefix that ToString puts before the tag name, and an empty
        /// string for single-valued attributes.
        /// </summary>
        internal static string SetOfPrefix(IppAttribute attribute)
        {
            return IppAttributeExtensions.Is1SetOf(attribute) ? "1setOf " : "";
        }
    }
}
