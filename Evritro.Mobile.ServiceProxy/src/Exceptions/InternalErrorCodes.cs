/*
 * Numeric error codes attached to exceptions such as UnauthorizedException and
 * InvalidSiteKeyException. Every member has an explicit value, so adding or moving members leaves
 * the existing numbers unchanged. The real codes run without gaps from 101 to 131, and None is 0.
 */
namespace Evritro.Mobile.ServiceProxy.Exceptions
{
    public enum InternalErrorCodes
    {
        /// <summary>
        /// The code the parameterless UnauthorizedException uses.
        /// </summary>
        None = 0,

        UserClaimsError = 101,
        RetrieveAppCodeError = 102,
        GetTokenError = 103,
        RegistrationUnauthorized = 104,
        RegistrationInvalidResponse = 105,
        OtherRegistrationError = 106,
        SiteKeyError = 107,
        RegistrationOnScanError = 108,
        HttpErrorOnGetJobOrScan = 109,
        GetJobOrScanError = 110,
        ReleaseError = 111,
        HttpErrorOnRelease = 112,
        MobilePrintInstructionError = 113,
        GetCustomerSettingsError = 114,
        HealthCheckError = 115,
        NetWorkAccessError = 116,
        MobileRegistrationApiError = 117,
        TokenExchangeAuthorizationCodeError = 118,
        UpdateIppSettingError = 119,
        DigestNameError = 120,

        GetThemeError = 121,
        GetReleaseStatusError = 122,
        InvalidSiteKey = 123,
        InvalidLocalToken = 124,
        TokenRevokeError = 125,
        SaveTokenStorageError = 126,
        
        Communication = 127,
        Unauthorized = 128,
        DocumentReleaseError = 129,
        DocumentDeleteError = 130,
        DocumentRefreshError = 131
    }
}
