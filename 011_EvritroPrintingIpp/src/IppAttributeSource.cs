namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// Where an attribute value was taken from; only two sources exist.
    /// </summary>
    public enum IppAttributeSource
    {
        PersistentStorage = 0,
        Profile = 1
    }
}
