using System;
using Evritro.Mobile.ServiceProxy.Models;
using Microsoft.Maui.Graphics;

namespace Evritro.Mobile.SppMobile.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Wraps the token of a version 1 registration code, which the data service takes as a
        /// bearer access token. Such a token carries no lifetime and cannot be refreshed, so it is
        /// kept until the service refuses it.
        /// </summary>
        public static Token ToToken(this string accessToken)
        {
            return new Token
            {
                AccessToken = accessToken,
                TokenType = "Bearer",
                IssuedAt = DateTime.UtcNow,
                ExpiresIn = int.MaxValue
            };
        }

        /// <summary>
        /// Turns a customer theme value into a resource value: a colour written as "#RRGGBB"
        /// (or another hex form) becomes a Color, anything else stays text.
        /// </summary>
        public static object ToResourceValue(this string value)
        {
            if (value != null && value.StartsWith("#") && Color.TryParse(value, out var color))
            {
                return color;
            }

            return value;
        }
    }
}
