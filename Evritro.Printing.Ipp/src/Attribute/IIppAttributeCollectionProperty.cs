/*
 * Exposes an IPP attribute collection through a read-only Attributes property.
 */
namespace Evritro.Printing.Ipp.Attribute
{
    public interface IIppAttributeCollectionProperty
    {
        IppAttributeCollection Attributes { get; }
    }

}
