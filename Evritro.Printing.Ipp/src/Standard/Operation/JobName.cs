/*
 * Wraps the name-tagged "job-name" operation attribute and exposes it as a string through Name.
 * The private constructor gives an empty attribute a default value first, then binds an
 * IppAttributeProperty to it, so reads through Name can always look at the first value. Wrappers
 * come from a string, an IppAttribute or a lookup in a collection. Null attributes and null
 * wrappers pass through the conversions as null.
 */
using Evritro.Printing.Ipp.Exceptions;
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Schema;
using Evritro.Printing.Ipp.Types;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.Operation
{
    /// <summary>
    /// 
    /// </summary>
    public class JobName
    {
        /// <summary>
        /// Name shared by the collection lookup and the attribute built by the public constructor.
        /// </summary>
        public const string AttributeName = "job-name";

        /// <summary>
        /// Attribute that Name reads and writes and that the IppAttribute conversion returns.
        /// </summary>
        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<string> _property;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        private JobName(IppAttribute attribute)
        {
            // Null is rejected here; the IppAttribute conversion turns a null attribute into a
            // null JobName first.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // An attribute with no values is given the single value "Untitled" before the property
            // is built, so the getter's read of index 0 finds a value. Set is called on the
            // attribute passed in, so wrapping an attribute taken from a collection also fills
            // that attribute.
            if (_attribute.ValueCount() == 0)
                _attribute.Set(new[] {"Untitled"});
            // Reads take index 0 as a Name and return its text; writes call Set with one new Name.
            _property = new IppAttributeProperty<string>(
                () => _attribute.GetValueAt<Name>(0).Value,
                value => _attribute.Set(new Name(value)));
        }

        /// <summary>
        /// Constructs a job name
        /// </summary>
        /// <param name="value"></param>
        public JobName(string value)
            : this(new IppAttribute(IppAttributeTag.OperationAttribute, IppAttributeTag.Name, AttributeName, value))
        { }

        /// <summary>
        /// 
        /// </summary>
        public string Name { get => _property.Value; set => _property.Value = value; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString() => Name;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="collection"></param>
        public static implicit operator JobName(IppAttributeCollection collection) =>
            (JobName)collection.FindAttribute(AttributeName, IppAttributeTag.OperationAttribute,
                IppAttributeTag.Name);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        public static implicit operator JobName(IppAttribute attribute) =>
            attribute == null ? null : new JobName(attribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator JobName(string value) => new JobName(value);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator string(JobName value) => value == null ? null : value._property.Value;

        /// <summary>
        /// Convert a JobName into an IppAttribute.
        /// </summary>
        /// <param name="value">The JobName to convert into an IppAttributeCollection.Attribute.</param>
        public static implicit operator IppAttribute(JobName value) => value == null ? null : value._attribute;
    }
}
