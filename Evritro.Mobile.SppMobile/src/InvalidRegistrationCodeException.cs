using System;

namespace Evritro.Mobile.SppMobile
{
    /// <summary>
    /// Thrown when a scanned or entered registration code cannot be used to register the device.
    /// </summary>
    public class InvalidRegistrationCodeException : Exception
    {
        public InvalidRegistrationCodeException() : base("The registration code is not valid.")
        {
        }
    }
}
