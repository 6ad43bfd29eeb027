using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// IPP status codes (RFC 8011 appendix B); 0x0000-0x00FF are successful.
    /// </summary>
    public enum IppStatusCode
    {
        /// <summary>successful-ok</summary>
        [Name("successful-ok")]
        SuccessfulOk = 0x0000,

        /// <summary>successful-ok-conflicting-attributes</summary>
        [Name("successful-ok-conflicting-attributes")]
        SuccessfulOkConflictingAttributes = 0x0002,

        /// <summary>client-error-bad-request</summary>
        [Name("client-error-bad-request")]
        ClientErrorBadRequest = 0x0400,

        /// <summary>client-error-forbidden</summary>
        [Name("client-error-forbidden")]
        ClientErrorForbidden = 0x0401,

        /// <summary>client-error-not-authenticated</summary>
        [Name("client-error-not-authenticated")]
        ClientErrorNotAuthenticated = 0x0402,

        /// <summary>client-error-not-authorized</summary>
        [Name("client-error-not-authorized")]
        ClientErrorNotAuthorized = 0x0403,

        /// <summary>client-error-not-possible</summary>
        [Name("client-error-not-possible")]
        ClientErrorNotPossible = 0x0404,

        /// <summary>client-error-timeout</summary>
        [Name("client-error-timeout")]
        ClientErrorTimeout = 0x0405,

        /// <summary>client-error-not-found</summary>
        [Name("client-error-not-found")]
        ClientErrorNotFound = 0x0406,

        /// <summary>client-error-request-entity-too-large</summary>
        [Name("client-error-request-entity-too-large")]
        ClientErrorRequestEntityTooLarge = 0x0408,

        /// <summary>client-error-request-value-too-long</summary>
        [Name("client-error-request-value-too-long")]
        ClientErrorRequestValueTooLong = 0x0409,

        /// <summary>server-error-internal-error</summary>
        [Name("server-error-internal-error")]
        ServerErrorInternalError = 0x0500,

        /// <summary>server-error-service-unavailable</summary>
        [Name("server-error-service-unavailable")]
        ServerError_ServiceUnavailable = 0x0502,

        /// <summary>server-error-device-error</summary>
        [Name("server-error-device-error")]
        ServerErrorDeviceError = 0x0504,

        /// <summary>server-error-temporary-error</summary>
        [Name("server-error-temporary-error")]
        ServerError_TemporaryError = 0x0505,

        /// <summary>server-error-busy</summary>
        [Name("server-error-busy")]
        ServerError_Busy = 0x0507
    }
}
