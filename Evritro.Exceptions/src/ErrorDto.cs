/*
 * Flattens an EvritroException and the request URI into a plain object with settable properties,
 * copying the error's fields, the developer message and the full exception text.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Evritro.Exceptions
{
    public class ErrorDto
    {
        public string ErrorContext { get; set; }

        public string ErrorCode { get; set; }

        public HttpStatusCode? Status { get; set; }

        public string UserMessage { get; set; }

        public string AdminMessage { get; set; }

        public string DeveloperMessage { get; set; }

        public Dictionary<string, string> Parameters { get; set; }

        public string ExceptionMessage { get; set; }

        public Uri Request { get; set; }

        public static ErrorDto From(EvritroException ex, Uri request)
        {
            return new ErrorDto
            {
                Status = ex.Error.HttpStatusCode,
                ErrorContext = ex.Error.ErrorContext,
                ErrorCode = ex.Error.ErrorCode,
                UserMessage = ex.Error.UserMessage,
                AdminMessage = ex.Error.AdminMessage,
                DeveloperMessage = ex.Message,
                Parameters = ex.Error.Parameters,
                ExceptionMessage = ex.ToString(),
                Request = request
            };
        }

        public static ErrorDto From(Exception ex, Error error, Uri request)
        {
            // An EvritroException keeps its own Error. Any other exception is wrapped in the given
            // fallback error as the inner exception, so the developer message falls back to that
            // exception's message.
            return ex is EvritroException evritroException
                ? From(evritroException, request)
                : From(error.Exception(null, ex), request);
        }
    }
}
