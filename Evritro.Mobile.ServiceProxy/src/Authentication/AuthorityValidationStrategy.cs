/*
 * Decides whether a token issuer name or an endpoint URL belongs to an expected authority, and
 * returns an AuthorityValidationResult instead of throwing. An issuer name must equal the expected
 * authority or start with one of the names callers add to AdditionalIssuerNames. An endpoint must
 * start with one of the given authorities. Every comparison uses the StringComparison chosen at
 * construction, which is OrdinalIgnoreCase by default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IdentityModel.Client;

namespace Evritro.Mobile.ServiceProxy.Authentication
{
    public sealed class AuthorityValidationStrategy : IAuthorityValidationStrategy
    {
        private readonly StringComparison _stringComparison;
        /// <summary>
        /// This is a HashSet, so a name added twice is kept once. The set itself matches entries
        /// with its default comparer, not with _stringComparison.
        /// </summary>
        public ICollection<string> AdditionalIssuerNames { get; } = new HashSet<string>();

        public AuthorityValidationStrategy(StringComparison stringComparison = StringComparison.OrdinalIgnoreCase)
        {
            _stringComparison = stringComparison;
        }

        public AuthorityValidationResult IsIssuerNameValid(string issuerName, string expectedAuthority)
        {
            if (string.IsNullOrWhiteSpace(issuerName))
            {
                return AuthorityValidationResult.CreateError("Issuer name is missing");
            }

            if (issuerName.RemoveTrailingSlash().Equals(expectedAuthority.RemoveTrailingSlash(), _stringComparison))
            {
                return AuthorityValidationResult.SuccessResult;
            }

            if (!AdditionalIssuerNames.Any(authority =>
                    issuerName.StartsWith(authority, _stringComparison)))
            {
                return AuthorityValidationResult.CreateError($"Issuer name does not match authority: {issuerName} [{string.Join(", ", AdditionalIssuerNames)}]");
            }

            return AuthorityValidationResult.SuccessResult;
        }

        public AuthorityValidationResult IsEndpointValid(string endpoint,
            IEnumerable<string> expectedAuthority)
        {
            // Only null or empty input is rejected here; whitespace goes on to the prefix check.
            // An empty authority list rejects every endpoint.
            if (string.IsNullOrEmpty(endpoint))
            {
                return AuthorityValidationResult.CreateError("endpoint is empty");
            }

            if (!expectedAuthority.Any(authority => endpoint.StartsWith(authority, _stringComparison)))
            {
                return AuthorityValidationResult.CreateError("Endpoint belongs to different authority: " + endpoint);
            }

            return AuthorityValidationResult.SuccessResult;
        }
    }
}
