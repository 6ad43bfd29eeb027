/*
 * Holds the address and name that AndroidPrinterInfo() builds from an OAuth printer URI.
 */
namespace Evritro.Mobile.ServiceProxy.Models;

public class AndroidPrinterInfo
{
    public string PrinterUrl { get; set; }
    public string PrinterName { get; set; }
}
