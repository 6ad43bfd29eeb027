/*
 * Builds the attribute set for a Print-Document request from a general attribute collection.
 * Operation attributes are chosen by one name list and retagged into the operation group. Template
 * attributes are chosen by another list and retagged into the job group. Both arrays are then
 * added to one new collection, operation attributes first.
 */
using Evritro.Printing.Ipp.Attribute;
using Evritro.Printing.Ipp.Attribute.Extensions;
using System.Linq;

namespace Evritro.Printing.Ipp.Extensions
{
    public static class IppAttributeCollectionExtensions
    {
        public static IppAttributeCollection GetPrintDocumentAttributes(this IppAttributeCollection attributes)
        {
            // Each add lambda calls Add once per attribute, so the result keeps the order of the
            // two arrays.
            return new IppAttributeCollection()
                .CopyAttributesFrom(GetPrintDocumentOperationAttributes(attributes), add: (c, a) => { c.Add(a); })
                .CopyAttributesFrom(GetPrintDocumentTemplateAttributes(attributes), add: (c, a) => { c.Add(a); });
        }

        private static IppAttribute[] GetPrintDocumentOperationAttributes(this IppAttributeCollection ippAttributes)
        {
            // ToArray runs the lazy Select at once, so SetGroupTag has been applied to every
            // attribute before the array is returned.
            return new IppAttributeCollection()
                .CopyAttributesFrom(ippAttributes, AttributeCollections.PrintDocumentAttributes.JobOperationAttributes)
                .Select(attribute =>
                {
                    attribute.SetGroupTag(IppAttributeTag.OperationAttributes);
                    return attribute;
                }).ToArray();
        }

        private static IppAttribute[] GetPrintDocumentTemplateAttributes(this IppAttributeCollection ippAttributes)
        {
            return new IppAttributeCollection()
                .CopyAttributesFrom(ippAttributes, AttributeCollections.PrintDocumentAttributes.JobTemplateAttributes)
                .Select(attribute =>
                {
                    attribute.SetGroupTag(IppAttributeTag.JobAttributes);
                    return attribute;
                }).ToArray();
        }
    }
}
