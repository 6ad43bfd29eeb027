using System;

namespace Evritro.Mobile.ServiceProxy.Models;

/// <summary>
/// Printer details read from the printer attributes group of an IPP response.
/// </summary>
public class CupsPrinter
{
    /// <summary>
    /// Each entry pairs a URI with its authentication and security values by position.
    /// </summary>
    public PrinterUri[] SupportedUri { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public string Location { get; set; }
}

public class PrinterUri
{
    /// <summary>
    /// The printer URI
    /// </summary>
    public Uri Uri { get; set; }

    /// <summary>
    /// Authentication methods supported for this printer URI
    /// </summary>
    public string Authentication { get; set; }

    /// <summary>
    /// Security settings supported for this printer URI
    /// </summary>
    public string Security { get; set; }
}
