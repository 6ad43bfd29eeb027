using System.Collections.Concurrent;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.ServiceProxy.Interfaces;

namespace Evritro.Mobile.ServiceProxy.Tests;

/// <summary>
/// In-memory stand-in for the platform's secure storage. The tests store every value before the first
/// client is made, so change listeners are not called.
/// </summary>
public class InMemorySecureStorage : ISecureStorage
{
    private readonly ConcurrentDictionary<string, string> _values = new();

    public void RemoveProperty(string key) => _values.TryRemove(key, out _);

    public void Delete() => _values.Clear();

    public string GetProperty(string key) => _values.TryGetValue(key, out var value) ? value : null;

    public Task<string> GetPropertyAsync(string key) => Task.FromResult(GetProperty(key));

    public void SetProperty(string key, string value, bool allowEmpty = false) => _values[key] = value;

    public Task SetPropertyAsync(string key, string value, bool allowEmpty = false)
    {
        SetProperty(key, value, allowEmpty);
        return Task.CompletedTask;
    }

    public void OnPropertyChange(Action<string> listener)
    {
    }
}

/// <summary>
/// The platform's application settings, as the telemetry call reads them.
/// </summary>
public class TestApplicationSettings : IApplicationSettings
{
    public void OpenSettings()
    {
    }

    public bool AdminModeEnabled { get; set; }
    public bool CanOpenSettings => false;
    public int Timeout { get; set; }
    public string ThemeTag { get; set; }
    public string ThemeContent { get; set; }
    public string PlatformVersion => "14";
    public string Platform => "Android";
}

/// <summary>
/// A cloud environment whose services (login, api) are paths of the loopback server, over http.
/// </summary>
public class LoopbackCloudEnvironment(string baseAddress) : ICloudEnvironment
{
    public string Code => "loopback";
    public bool IsPublic => true;
    public string DisplayName => "Loopback";
    public string EmojiFlag => "L";
    public string DnsSuffix => "127.0.0.1";

    public string ServiceEndpoint(string hostname, string scheme = "https") => $"{baseAddress}/{hostname}";
}
