/*
 * Token set kept in storage; ExpiresIn counts seconds from IssuedAt and may be null.
 */
using System;

namespace Evritro.Mobile.ServiceProxy.Models;

public class Token
{
    public string IdToken { get; set; }

    public string AccessToken { get; set; }

    public string RefreshToken { get; set; }

    public string TokenType { get; set; }

    public int? ExpiresIn { get; set; }

    public DateTime IssuedAt { get; set; }
}
