/*
 * Holds a registration result: data service address, customer id, site credentials and an
 * authorization code.
 */
namespace Evritro.Mobile.ServiceProxy.Models;

public class MobileRegistrationResponse
{
    public string MobileDataServiceUri { get; set; }

    public string CustomerId { get; set; }

    public string SitePassword { get; set; }

    public string SiteKey { get; set; }

    public string AuthorizationCode { get; set; }
}
