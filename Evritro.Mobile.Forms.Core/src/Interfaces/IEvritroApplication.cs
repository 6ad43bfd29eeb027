namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Start and stop hooks for the application as a whole.
    /// </summary>
    public interface IEvritroApplication
    {
        void StartApplication();
        void StopApplication();

        /// <summary>
        /// Called when the platform resumes the app's activity.
        /// </summary>
        void OnResume();
    }
}
