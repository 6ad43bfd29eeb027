namespace Evritro.Mobile.SppMobile
{
    /// <summary>
    /// Outcome of the test print shown on the test print result page.
    /// </summary>
    public enum PrintResult
    {
        Success,
        Failed,
        NoPrinterFound
    }
}
