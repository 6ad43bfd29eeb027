namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// Where an attribute value was taken from; only InMemory attributes may be changed.
    /// </summary>
    public enum IppAttributeSource
    {
        InMemory = 0,
        PersistentStorage = 1,
        Profile = 2
    }
}
