/*
 * Declares asynchronous retrieval and creation of a user PIN code, both keyed by a customer id and
 * a token.
 */
using Evritro.Mobile.ServiceProxy.Models;

namespace Evritro.Mobile.ServiceProxy.Interfaces
{
    public interface IUserAccountService
    {
        Task<PinCodeResponse> RetrieveUserPinCode(string customerId, string token);

        Task<PinCodeResponse> CreateUserPinCode(string customerId, string token);
    }
}
