/*
 * Declares read-write settings for the server connection, customer, site, theme, printer and
 * feature switches, plus one method for setting a default user agent.
 */
namespace Evritro.Mobile.ServiceProxy.Interfaces;

public interface IServerSettings
{
    bool ValidateSsl { get; set; }

    string Server { get; set; }

    string CloudEnvironment { get; set; }

    string CustomerId { get; set; }

    string SitePassword { get; set; }

    string SiteKey { get; set; }

    string ThemeName { get; set; }

    DateTime LastUpdated { get; set; }

    #region IOS

    /// <summary>
    /// Printer URLs are kept separately for each platform: iOS here and Android below.
    /// </summary>
    string iOSPrinterUrl { get; set; }

    #endregion

    #region Android

    string AndroidPrinterUrl { get; set; }

    #endregion

    string Username { get; set; }

    #region HTTP Client UserAgent Settings

    /// <summary>
    /// This is the interface's only method; every other setting is a property.
    /// </summary>
    void SetDefaultUserAgent(string userAgent);

    #endregion

    bool MobileSubmissionEnabled { get; set; }

    string AppCode { get; set; }

    string PrinterName { get; set; }

    bool PinCodeEnabled { get; set; }

    bool ManualiOSProfileDownloadEnabled { get; set; }

    string PrivacyConfirmVersion { get; set; }

    bool BillingAccountEnabled { get; set; }
}
