namespace Evritro.Mobile.SppMobile.Interfaces
{
    /// <summary>
    /// The platform's authentication controller (iOS).
    /// </summary>
    public interface IAuthenticationController
    {
    }
}
