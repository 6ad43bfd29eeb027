namespace Evritro.Mobile.SppMobile
{
    /// <summary>
    /// Application life-cycle states sent with the ApplicationStateChangedMessage.
    /// </summary>
    public enum ApplicationState
    {
        Sleeping,
        Resuming
    }
}
