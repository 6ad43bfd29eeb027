using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Dialog Service Interface
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Displays the alert.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="cancel">The cancel.</param>
        /// <returns>Task.</returns>
        Task DisplayAlert(string title, string message, string cancel);

        /// <summary>
        /// Displays the alert.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="accept">The accept.</param>
        /// <param name="cancel">The cancel.</param>
        /// <returns>Task&lt;System.Boolean&gt;.</returns>
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);

        /// <summary>
        /// Displays the action sheet.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="cancel">The cancel.</param>
        /// <param name="destruction">The destruction.</param>
        /// <param name="buttons">The buttons.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);
    }
}
