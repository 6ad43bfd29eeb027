using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace System
{
    /// <summary>
    /// A name attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
	public class NameAttribute : Attribute
	{
		/// <summary>
		/// The default.
		/// </summary>
		public static readonly NameAttribute Default = new NameAttribute();

		/// <summary>
		/// Initializes a new instance of the <see cref="NameAttribute"/> class.
		/// </summary>
		private NameAttribute()
			: this(string.Empty)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="NameAttribute"/> class.
		/// </summary>
		/// <param name="name">The name of the enum value. </param>
		public NameAttribute(string name)
		{
			NameValue = name;
		}

		/// <summary>
		/// Gets the <see cref="NameValue"/> as a string name.
		/// </summary>
		/// <value>The name string.</value>
		public virtual string Name => NameValue;

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		protected string NameValue { get; set; }

		/// <inheritdoc cref="object.Equals(object)"/>
		public override bool Equals(object obj)
		{
			// Equality and the hash code both go by Name, so instances with the same text are
			// equal.
			return ReferenceEquals(obj, this) ||
			  (obj is NameAttribute a && a.Name == Name);
		}

		/// <inheritdoc cref="object.GetHashCode"/>
		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}

		/// <inheritdoc cref="Attribute.IsDefaultAttribute"/>
		public override bool IsDefaultAttribute()
		{
			// Default has an empty name, so any instance whose Name is empty counts as the
			// default.
			return Equals(Default);
		}
	}

	/// <summary>
	/// Enum extensions.
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>
		/// The attribute cache.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, Dictionary<FieldInfo, Attribute[]>> AttributeCache = new ConcurrentDictionary<Type, Dictionary<FieldInfo, Attribute[]>>();

		/// <summary>
		/// Gets the information about the fields from an enumerated type.
		/// </summary>
		/// <param name="type">The type to get the field information from.</param>
		/// <returns>A dictionary of field info with its associated attributes.</returns>
		public static Dictionary<FieldInfo, Attribute[]> GetFieldInfo(this Type type)
		{
			// One map per enum type is built on first use and shared by all callers, who must not
			// change it. Concurrent first calls may build it twice, but only one result is kept.
			var fields = AttributeCache.GetOrAdd(type,
				new Func<Type, Dictionary<FieldInfo, Attribute[]>>(a => a.GetFields()
					.ToDictionary(k => k,
						v => ((MemberInfo)v).GetCustomAttributes().ToArray())));

			return fields;
		}

		/// <summary>
		/// Gets the display name from an enumerated value.
		/// </summary>
		/// <param name="value">The enumerated value.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The display name of the enumerated value.</returns>
		public static string GetDisplayName(this Enum value, Func<Enum, string> defaultValue = null)
		{
			defaultValue = defaultValue ?? (a => a.ToString());
			// Matches the field by the value's text, ignoring case. A combined value such as "A,
			// B" or an undefined number matches nothing and falls back to defaultValue.
			var valueString = GetFieldInfo(value.GetType())
				.FirstOrDefault(kvp => StringComparer.OrdinalIgnoreCase.Equals(kvp.Key.Name, value.ToString()))
				.Value;

			// The first NameAttribute wins; a field without one also falls back.
			return valueString?.OfType<NameAttribute>()
				              .FirstOrDefault()
				              ?.Name ??
			       defaultValue(value);
		}

		public static string[] GetDisplayNames(this Enum enumValue, Func<Enum, string> defaultValue = null)
		{
			var type = enumValue.GetType();
			var list = new List<string>();
			foreach ( Enum value in Enum.GetValues(type))
			{
				// Zero members are skipped because HasFlag of zero is true for every value.
				if( Convert.ToInt64(value) == 0) continue;

				// Composite members count too: with Read = 1, Write = 2 and ReadWrite = 3, the
				// value 3 yields all three names.
				if(enumValue.HasFlag(value)) list.Add(value.GetDisplayName(defaultValue));
			}

			if( list.Count > 0) return list.ToArray();
			// When no nonzero member matched, the result is the zero value's single name.
			return new[] { ((Enum)Enum.ToObject(type, 0)).GetDisplayName(  )};
		}

		/// <summary>
		/// Gets the enum value from the string.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name">The name of the enumerated value.</param>
		/// <param name="value">The enumerated value.</param>
		/// <returns>The enumerated value.</returns>
		/// <exception cref="ArgumentException">This method must a generic enum type.</exception>
		public static bool TryGetEnumFromName<T>(this string name, out T value)
		{
			// The case-sensitive "0x" prefix is parsed as hex before the enum check and never
			// consults member names. Bad hex digits throw instead of returning false.
			if (name.StartsWith("0x"))
			{
				value = (T)(object)int.Parse(name.Substring(2), NumberStyles.HexNumber);
				return true;
			}

			var type = typeof(T);
			if (!type.IsEnum)
			{
				throw new ArgumentException();
			}

			var fields = GetFieldInfo(type);

			// Only NameAttribute names are searched, ignoring case; field names themselves never
			// match.
			var queryByName = fields.FirstOrDefault(kvp => kvp.Value.OfType<NameAttribute>().Any(a => StringComparer.OrdinalIgnoreCase.Equals(a.Name, name)));

			value = default;

			if (queryByName.Key == null)
			{
				return false;
			}

			value = (T)queryByName.Key.GetRawConstantValue();

			return true;
		}

		/// <summary>
		/// Determines if the current value has a flag Bitwise 
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="value">The value.</param>
		/// <param name="flags">The flags.</param>
		/// <returns>A bool.</returns>
		public static bool IsSet<T>(this T value, T flags) where T : struct
		{
			// True only when every bit of flags is also in value: 0b0110 with flags 0b0010 is
			// true, with 0b0011 false. Zero flags always match.
			var t = typeof(T);
			if (!t.IsEnum)
			{
				throw new ArgumentException("the type param T must be an enum type");
			}

			var underlyingType = Enum.GetUnderlyingType(t);

			if (underlyingType == typeof(int))
			{
				return CheckFlagsSet<int>(value, flags, (a, b) => (a & b) == b);
			}

			if (underlyingType == typeof(sbyte))
			{
				return CheckFlagsSet<sbyte>(value, flags, (a, b) => (a & b) == b);
			}

			if (underlyingType == typeof(byte))
			{
				return CheckFlagsSet<byte>(value, flags, (a, b) => (a & b) == b);
			}

			if (underlyingType == typeof(short))
			{
				return CheckFlagsSet<short>(value, flags, (a, b) => (a & b) == b);
			}

			if (underlyingType == typeof(ushort))
			{
				return CheckFlagsSet<ushort>(value, flags, (a, b) => (a & b) == b);
			}

			if (underlyingType == typeof(uint))
			{
				return CheckFlagsSet<uint>(value, flags, (a, b) => (a & b) == b);
			}

			if (underlyingType == typeof(long))
			{
				return CheckFlagsSet<long>(value, flags, (a, b) => (a & b) == b);
			}

			if (underlyingType == typeof(ulong))
			{
				return CheckFlagsSet<ulong>(value, flags, (a, b) => (a & b) == b);
			}

			if (underlyingType == typeof(char))
			{
				return CheckFlagsSet<char>(value, flags, (a, b) => (a & b) == b);
			}

			throw new ArgumentException("Unknown enum underlying type " + underlyingType.Name + ".");
		}

		private static bool CheckFlagsSet<T>(object value,
		  object flags,
		  Func<T, T, bool> operation)
		{
			// Unboxing a boxed enum to its exact underlying type is allowed; any other target
			// throws InvalidCastException.
			return operation((T)value, (T)flags);
		}

		/// <summary>
		/// Returns the number of flags set in the current enumerated instance.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="value">The value.</param>
		/// <returns>An int.</returns>
		public static int CountSet<T>(this T value) where T : struct
		{
			return GetEnumerator<T>().Count(flag =>
			{
				var bits = Convert.ToInt64(flag);
				return bits != 0 && (bits & (bits - 1)) == 0 && value.IsSet(flag);
			});
		}

		/// <summary>
		/// Gets the description for the enum, which is expected to be built with the FlagsAttribute. 
		/// Result will be comma separated values, following that pattern, otherwise returns the original .ToString() value.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string GetDescription(Enum value)
		{
			// Enum.ToString joins flag names with ", ", so splitting on commas recovers each
			// member name.
			var values = value.ToString().FromCsv();

			var description = new string[values.Length];

			for (var i = 0; i < values.Length; i++)
			{
				var attribs = (DescriptionAttribute[]) value.GetType().GetField(values[i].Trim()).GetCustomAttributes(typeof(DescriptionAttribute), false);

				// The first DescriptionAttribute is used; a member without one keeps its name.
				description[i] = (attribs.Length > 0) ? attribs[0].Description : values[i].Trim();
			}

			return String.Join(", ", description);
		}

		/// <summary>
		/// Gets the description for the enum, which is expected to be built with the FlagsAttribute. 
		/// Result will be comma separated values, following that pattern, otherwise returns the original .ToString() value.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ToDescriptionString(this Enum value)
		{
			return GetDescription(value);
		}

		/// <summary>
		/// Removes the flag(s) from the enum value, returning the result.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="type"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static T Remove<T>(this Enum type,
								  T value)
		{
			try
			{
				// Only int-backed enums work; a failed cast is rethrown as ArgumentException with
				// the original inside. Example: 0b11 with 0b10 removed gives 0b01.
				return (T)(object)((int)(object)type & ~(int)(object)value);
			}
			catch (Exception ex)
			{
				throw new ArgumentException(
													 string.Format("Could not remove value from enumerated type '{0}'.",
																					typeof(T).Name),
													 ex);
			}
		}

		/// <summary>
		/// Adds the flag(s) to the enum value, returning the result.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="type"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static T Set<T>(this Enum type,
							   T value)
		{
			try
			{
				// Same int-only rule as Remove; 0b01 with 0b10 added gives 0b11.
				return (T)(object)((int)(object)type | (int)(object)value);
			}
			catch (Exception ex)
			{
				throw new ArgumentException(
													 string.Format("Could not append value from enumerated type '{0}'.",
																				 typeof(T).Name),
													 ex);
			}
		}

		/// <summary>
		/// Looks up all the supported values for an enumerated type.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public static IEnumerable<T> GetEnumerator<T>() where T : struct
		{
			if (!typeof(T).IsSubclassOf(typeof(Enum)))
			{
				throw new ArgumentException("the type param T must be an enum type");
			}

			// The int loop variable limits this to int-backed enums.
			foreach (int value in Enum.GetValues(typeof(T)))
			{
				yield return (T)Enum.ToObject(typeof(T), value);
			}
		}
	}
}
