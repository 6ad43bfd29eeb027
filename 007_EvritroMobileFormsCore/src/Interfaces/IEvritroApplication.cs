namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Start and stop hooks for the application as a whole.
    /// </summary>
    public interface IEvritroApplication
    {
        void StartApplication();
        void StopApplication();
    }
}
