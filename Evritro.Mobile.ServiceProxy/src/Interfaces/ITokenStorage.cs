using Evritro.Mobile.ServiceProxy.Models;

namespace Evritro.Mobile.ServiceProxy.Interfaces
{
    /// <summary>
    /// A simple persistence system for storing an auth token between app launches.
    /// </summary>
    public interface ITokenStorage
    {
        /// <summary>
        /// The token kept between app launches; assigning it replaces the stored value.
        /// </summary>
        Models.Token Token { get; set; }
    }
}
