/*
 * Error body that ToEvritroException reads as JSON from a failed HTTP response; a non-null result
 * is wrapped in an ErrorResponseException.
 */
using System.Collections.Generic;
using System.Net;

namespace Evritro.Mobile.ServiceProxy.Models;

public class HttpErrorResponse
{
    /// <summary>
    /// Nullable, so a body without a status leaves it null.
    /// </summary>
    public HttpStatusCode? Status { get; set; }

    public string UserMessage { get; set; }

    public string AdminMessage { get; set; }

    public Dictionary<string, string> Parameters { get; set; }

    public string ErrorCode { get; set; }

    public string ErrorContext { get; set; }

    public string ErrorContextOverride { get; set; }

    public string DeveloperMessage { get; set; }

    public string ExceptionMessage { get; set; }

    public IDictionary<string, object> ExtensionData { get; set; }
}
