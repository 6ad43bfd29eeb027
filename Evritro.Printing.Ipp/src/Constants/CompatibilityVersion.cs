using System;

namespace Evritro.Printing.Ipp.Constants
{
    /// <summary>
    /// IPP protocol versions a request can be sent as.
    /// </summary>
    public static class CompatibilityVersion
    {
        public static readonly Version CompatibilityVersion11 = new Version(1, 1);
        public static readonly Version CompatibilityVersion20 = new Version(2, 0);
    }
}
