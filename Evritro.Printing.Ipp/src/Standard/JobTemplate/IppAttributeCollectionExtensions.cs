/*
 * Extension getters for the job template attributes: copies and print-color-mode. Each getter
 * either takes a collection directly or goes through an IIppAttributeCollectionProperty's
 * Attributes. Each one does the lookup through the target type's implicit conversion from
 * IppAttributeCollection.
 */
using Evritro.Printing.Ipp.Attribute;

namespace Evritro.Printing.Ipp.Standard.JobTemplate
{
    public static class IppAttributeCollectionExtensions
    {
        public static Copies? GetCopies(this IIppAttributeCollectionProperty collection)
        {
            return collection.Attributes.GetCopies();
        }
        public static Copies? GetCopies(this IppAttributeCollection collection)
        {
            // The Copies conversion uses FindAttributeOrAdd and fills an attribute with no values
            // with 1.
            return (Copies?)collection;
        }

        public static PrintColorMode? GetPrintColorMode(this IIppAttributeCollectionProperty collection)
        {
            return collection.Attributes.GetPrintColorMode();
        }
        public static PrintColorMode? GetPrintColorMode(this IppAttributeCollection collection)
        {
            // The PrintColorMode conversion uses FindAttribute and a null-conditional call, so a
            // missing attribute gives null.
            return (PrintColorMode?)collection;
        }
    }
}
