/*
 * Units for resolution values, per inch or per centimeter, with fixed numeric codes.
 */
namespace Evritro.Printing.Ipp.Attribute.Value
{
    public enum ResolutionUnits
    {
        ResolutionPerInch = 3,
        ResolutionPerCentimeter = 4
    }
}
