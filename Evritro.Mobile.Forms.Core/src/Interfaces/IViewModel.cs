using System;
using System.ComponentModel;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Represents the contract for a ViewModel.
    /// </summary>
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public interface IViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        string Title { get; set; }

        /// <summary>
        /// Sets the state.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action">The action.</param>
        void SetState<T>(Action<T> action)
            where T : class, IViewModel;

        /// <summary>
        /// Called when [view appearing].
        /// </summary>
        void Start();
        /// <summary>
        /// Page lifecycle callbacks. Cleanup here is separate from IPage.Cleanup.
        /// </summary>
        void OnBackButtonPressed();
        void OnAppearing();
        void OnDisappearing();
        void Cleanup();
        /// <summary>
        /// Returns void despite its name, so callers cannot await completion or observe failures
        /// through a task.
        /// </summary>
        void InitializeAsync(object navigationData);
    }
}
