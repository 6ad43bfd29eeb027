namespace Evritro.Mobile.SppMobile.Interfaces
{
    /// <summary>
    /// The platform's settings dialog.
    /// </summary>
    public interface ISettingsDialog
    {
        void Show();
    }
}
