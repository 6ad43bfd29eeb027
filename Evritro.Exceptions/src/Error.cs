/*
 * Describes one kind of failure: a context and code that identify it, an optional HTTP status,
 * user and admin messages, and string parameters. Two errors are equal when their context and code
 * match, ignoring case; the messages and parameters play no part. Exception() wraps the error in
 * an EvritroException, whose message ends with these parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;

namespace Evritro.Exceptions
{
    public class Error : IEquatable<Error>
    {
        public string ErrorContext { get; }

        public string ErrorCode { get; }

        public HttpStatusCode? HttpStatusCode { get; }

        public string UserMessage { get; }

        public string AdminMessage { get; }

        public Dictionary<string, string> Parameters { get; }
        
        public Error(
            string errorContext,
            string errorCode, 
            HttpStatusCode? httpStatusCode,
            string userMessage,
            string adminMessage,
            object parameters = null)
        {
            ErrorContext = errorContext;
            ErrorCode = errorCode;
            HttpStatusCode = httpStatusCode;
            UserMessage = userMessage;
            AdminMessage = adminMessage;
            // Parameters can be given as an anonymous object or a string dictionary; either way
            // they are copied into a new dictionary.
            Parameters = DictionaryFrom(parameters);
        }

        public EvritroException Exception(string developerMessage = null, Exception innerException = null)
        {
            return new EvritroException(this, developerMessage, innerException);
        }

        /// <summary>
        /// A null object gives an empty dictionary and a string dictionary is copied. Any other
        /// object supplies each public instance property that has a getter and no index, keyed by
        /// name and converted to text, with properties declared on its own type listed first. Two
        /// properties with the same name would make ToDictionary throw.
        /// </summary>
        private static Dictionary<string, string> DictionaryFrom(object obj)
        {
            if (obj == null)
                return new Dictionary<string, string>();
            if (obj is IDictionary<string, string> dict)
                return new Dictionary<string, string>(dict);

            var getProperties = 
                from p in obj.GetType().GetRuntimeProperties() 
                orderby p.DeclaringType == obj.GetType() ? 0 : 1
                where p.GetMethod != null && p.GetMethod.IsPublic && !p.GetMethod.IsStatic && p.GetIndexParameters().Length == 0
                select new KeyValuePair<string, string>(p.Name, Convert.ToString(p.GetValue(obj)));
            return getProperties.ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        #region IEquatable<Error>, Equals(...) & GetHashCode()

        public bool Equals(Error other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Ordinal case-insensitive, so ("Auth", "E1") equals ("auth", "e1").
            return ErrorContext.Equals(other.ErrorContext, StringComparison.OrdinalIgnoreCase) &&
                   ErrorCode.Equals(other.ErrorCode, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Error);
        }

        public override int GetHashCode()
        {
            // Both parts are lowercased so that errors which are equal under Equals also give the
            // same hash.
            return 
                ErrorContext.ToLowerInvariant().GetHashCode() * 397 ^ 
                ErrorCode.ToLowerInvariant().GetHashCode();
        }

        #endregion
    }
}
