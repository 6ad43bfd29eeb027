using System.Threading.Tasks;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Interface ISecureStorage
    /// </summary>
    public interface ISecureStorage
    {
        /// <summary>
        /// Removes the property.
        /// </summary>
        /// <param name="key">The key.</param>
        void RemoveProperty(string key);

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        void Delete();

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>System.String.</returns>
        string GetProperty(string key);

        /// <summary>
        /// Gets the property asynchronous.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        Task<string> GetPropertyAsync(string key);

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="allowEmpty">if set to <c>true</c> [allow empty].</param>
        void SetProperty(string key, string value, bool allowEmpty = false);

        /// <summary>
        /// Sets the property asynchronous.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="allowEmpty">if set to <c>true</c> [allow empty].</param>
        /// <returns>Task.</returns>
        Task SetPropertyAsync(string key, string value, bool allowEmpty = false);

        /// <summary>
        /// Called when [property change].
        /// </summary>
        /// <param name="listener">The listener.</param>
        void OnPropertyChange(System.Action<string> listener);
    }
}
