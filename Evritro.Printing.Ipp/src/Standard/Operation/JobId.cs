/*
 * Wraps the integer-tagged "job-id" operation attribute and exposes it as an int through Id.
 * Instances come from an int, an existing IppAttribute or a lookup in a collection, and all of
 * them read and write through one IppAttributeProperty bound to the wrapped attribute. A null
 * attribute or lookup result gives a null JobId. The conversion to int throws
 * ArgumentNullException on a null JobId, since an int cannot carry null, while the conversion back
 * to IppAttribute returns null.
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
    public class JobId
    {
        /// <summary>
        /// Name shared by the collection lookup and the attribute created by the public
        /// constructor.
        /// </summary>
        public const string AttributeName = "job-id";

        /// <summary>
        /// The attribute that Id reads and writes; handed out unchanged by the IppAttribute
        /// conversion.
        /// </summary>
        private readonly IppAttribute _attribute;
        /// <summary>
        /// Holds the lambdas that Id forwards to.
        /// </summary>
        private readonly IppAttributeProperty<int> _property;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        private JobId(IppAttribute attribute)
        {
            // Null is rejected here; only the IppAttribute conversion screens out null before
            // calling in.
            _attribute = attribute ?? throw new ArgumentNullException(nameof(attribute));
            // Reads take index 0 as an Integer and return its int; writes call Set with one new
            // Integer. For example, Id = 42 passes new Integer(42) to Set.
            _property = new IppAttributeProperty<int>(
                () => _attribute.GetValueAt<Integer>(0).Value,
                value => _attribute.Set(new Integer(value)));
        }

        /// <summary>
        /// Constructs a job id
        /// </summary>
        /// <param name="value"></param>
        public JobId(int value)
            : this(new IppAttribute(IppAttributeTag.OperationAttribute, IppAttributeTag.Integer, AttributeName, value))
        { }

        /// <summary>
        /// 
        /// </summary>
        public int Id { get => _property.Value; set => _property.Value = value; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString() => Id.ToString();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="collection"></param>
        public static implicit operator JobId(IppAttributeCollection collection) =>
            (JobId)collection.FindAttribute(AttributeName, IppAttributeTag.OperationAttribute,
                IppAttributeTag.Integer);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        public static implicit operator JobId(IppAttribute attribute) =>
            attribute == null ? null : new JobId(attribute);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator JobId(int value) => new JobId(value);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        public static implicit operator int(JobId value) =>
            value == null ? throw new ArgumentNullException(nameof(value)) : value._property.Value;

        /// <summary>
        /// Convert a JobId into an IppAttribute.
        /// </summary>
        /// <param name="value">The JobId to convert into an IppAttributeCollection.Attribute.</param>
        public static implicit operator IppAttribute(JobId value) => value == null ? null : value._attribute;
    }
}
