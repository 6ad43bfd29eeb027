/*
 * Holds a username and its PIN code as two plain strings.
 */
namespace Evritro.Mobile.ServiceProxy.Models
{
  public  class PinCodeResponse
    {
        public string Username { get; set; }
        public string Code { get; set; }
    }
}
