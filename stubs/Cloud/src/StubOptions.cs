// Stand-in for the vendor cloud's tenant configuration: the customer the stand-in serves, its
// mobile settings and theme, its billing accounts and its cloud print queue. Bound from the
// "Stub" section of appsettings.json (or --Stub:Name=value on the command line).
using Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models;

namespace Cloud.Stub;

public sealed class StubOptions
{
    /// <summary>
    /// The address the app knows the cloud by (scheme and host, no path). Codes, printer URIs and
    /// the registration address are built from it; the identity host is derived from it by the app.
    /// </summary>
    public string Server { get; set; }

    public Guid CustomerId { get; set; }

    /// <summary>
    /// The e-mail of the user whose registration codes are printed at start.
    /// </summary>
    public string User { get; set; }

    /// <summary>
    /// Lifetime of issued access tokens, in seconds.
    /// </summary>
    public int TokenLifetime { get; set; } = 3600;

    public CustomerSecureReleaseSettings SecureReleaseSettings { get; set; } = new();

    public ThemeResponse Theme { get; set; }

    /// <summary>
    /// The billing accounts every user of the customer is associated with.
    /// </summary>
    public List<StubAccountOptions> Accounts { get; set; } = new();

    public StubPrinterOptions Printer { get; set; } = new();
}

public sealed class StubAccountOptions
{
    public string Name { get; set; }
    public string Code { get; set; }
    public decimal Balance { get; set; }
    public int? SoftLimit { get; set; }
}

public sealed class StubPrinterOptions
{
    public string Name { get; set; }
    public string Location { get; set; }
    public string Info { get; set; }
    public string MakeAndModel { get; set; }
    public decimal MonoPageCost { get; set; }
    public decimal ColorPageCost { get; set; }
}
