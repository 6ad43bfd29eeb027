/*
 * Holds a username, a PIN code and whether a PIN code is available.
 */
namespace Evritro.Mobile.ServiceProxy.Models
{
   public class DigestPasswordInfo
    {  

        public string Username { get; set; }

        public string PinCode { get; set; }

        public bool PinCodeAvailable { get; set; }

    }
}
