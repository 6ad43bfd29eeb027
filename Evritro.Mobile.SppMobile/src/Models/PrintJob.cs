/*
 * Pairs a device address with the documents meant for it.
 */
namespace Evritro.Mobile.SppMobile.Models
{
    public class PrintJob
    {
        public string DeviceIp { get; set; }
        public string[] Documents { get; set; }
    }
}
