/*
 * Wraps the IPP "requesting-user-name" operation attribute as a name string. It is built from a
 * string, wrapped around an existing IppAttribute, or found in a collection by name, the operation
 * group and the NameWithoutLanguage tag. An attribute with no values is first set to "anonymous",
 * and then an IppAttributeProperty reads and writes value index 0 as a Name.
 */
using System;
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using Evritro.Printing.Ipp.Attribute.Value;

namespace Evritro.Printing.Ipp.Standard.Operation
{
    public class RequestingUserName
    {
        public const string AttributeName = "requesting-user-name";

        private readonly IppAttribute _attribute;
        private readonly IppAttributeProperty<String> _property;

        /// <summary>
        /// The string constructor and the IppAttribute conversion both go through here, so each
        /// empty attribute gets the "anonymous" default.
        /// </summary>
        private RequestingUserName(IppAttribute attribute)
        {
            _attribute = attribute ?? throw new ArgumentNullException("attribute");
            // Here the string overload of Set is used; the property setter instead stores a Name
            // value.
            if(_attribute.ValueCount()==0)
                _attribute.Set("anonymous");
            // The getter reads value 0 as a Name. The setter replaces it with a new Name through
            // Set.
            _property = new IppAttributeProperty<string>(() => _attribute.GetValueAt<Evritro.Printing.Ipp.Attribute.Value.Name>(0)!.Value, v => _attribute.Set(new Evritro.Printing.Ipp.Attribute.Value.Name(v)));
        }

        /// <summary>
        /// Builds an attribute in the operation group with the NameWithoutLanguage value tag.
        /// </summary>
        public RequestingUserName(string value)
            : this(new IppAttribute(IppAttributeTag.OperationAttributesTag, IppAttributeTag.NameWithoutLanguage, AttributeName, value))
        {
        }

        public string? Name 
        { 
            get => _property.Value; 
            set => _property.Value = value; 
        }

        public override string ToString()
        {
            return Name!.ToString();
        }

        public static implicit operator RequestingUserName?(IppAttributeCollection collection)
        {
            // A missing attribute gives null, because the IppAttribute conversion returns null for
            // a null argument.
            return (RequestingUserName?)collection.FindAttribute(RequestingUserName.AttributeName, IppAttributeTag.OperationAttributesTag, IppAttributeTag.NameWithoutLanguage);
        }

        public static implicit operator RequestingUserName?(IppAttribute? attribute)
        {
            return (attribute != null) ? new RequestingUserName(attribute) : null;
        }

        public static implicit operator RequestingUserName?(string value)
        {
            return new RequestingUserName(value);
        }

        public static implicit operator String?(RequestingUserName? value)
        {
            // A null instance converts to a null string, not to an exception.
            return value == null ? null : value._property.Value;
        }

        public static implicit operator IppAttribute?(RequestingUserName? value)
        {
            return value == null ? null : value._attribute;
        }
    }
}
