using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Navigator Interface
    /// </summary>
    public interface INavigator
    {
        /// <summary>
        /// Gets the navigation stack.
        /// </summary>
        /// <value>The navigation stack.</value>
        IReadOnlyList<IViewModel> NavigationStack { get; }

        /// <summary>
        /// Gets the modal stack.
        /// </summary>
        /// <value>The modal stack.</value>
        IReadOnlyList<IViewModel> ModalStack { get; }

        /// <summary>
        /// Starts the navigation.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <param name="useNavigation">if set to <c>true</c> [use navigation].</param>
        /// <param name="setStateAction">The set state action.</param>
        /// <returns>TViewModel.</returns>
        TViewModel StartNavigation<TViewModel>(bool useNavigation = true, Action<TViewModel> setStateAction = null) where TViewModel : class, IViewModel;

        /// <summary>
        /// Starts the navigation.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <param name="viewModel">The view model.</param>
        /// <param name="useNavigation">if set to <c>true</c> [use navigation].</param>
        void StartNavigation<TViewModel>(TViewModel viewModel, bool useNavigation = true) where TViewModel : class, IViewModel;

        /// <summary>
        /// Pops the asynchronous.
        /// </summary>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task&lt;IViewModel&gt;.</returns>
        Task<IViewModel> PopAsync(bool animated = true);

        /// <summary>
        /// Pops the modal asynchronous.
        /// </summary>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task&lt;IViewModel&gt;.</returns>
        Task<IViewModel> PopModalAsync(bool animated = true);

        /// <summary>
        /// Pops to root asynchronous.
        /// </summary>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task.</returns>
        Task PopToRootAsync(bool animated = true);

        /// <summary>
        /// Pushes the asynchronous.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <param name="setStateAction">The set state action.</param>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task&lt;TViewModel&gt;.</returns>
        Task<TViewModel> PushAsync<TViewModel>(Action<TViewModel> setStateAction = null, bool animated = true) where TViewModel : class, IViewModel;

        /// <summary>
        /// Pushes the asynchronous.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <param name="viewModel">The view model.</param>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task&lt;TViewModel&gt;.</returns>
        Task<TViewModel> PushAsync<TViewModel>(TViewModel viewModel, bool animated = true) where TViewModel : class, IViewModel;

        /// <summary>
        /// Pushes the modal asynchronous.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <param name="setStateAction">The set state action.</param>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task&lt;TViewModel&gt;.</returns>
        Task<TViewModel> PushModalAsync<TViewModel>(Action<TViewModel> setStateAction = null, bool animated = true) where TViewModel : class, IViewModel;

        /// <summary>
        /// Pushes the modal asynchronous.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <param name="viewModel">The view model.</param>
        /// <param name="animated">if set to <c>true</c> [animated].</param>
        /// <returns>Task&lt;TViewModel&gt;.</returns>
        Task<TViewModel> PushModalAsync<TViewModel>(TViewModel viewModel, bool animated = true) where TViewModel : class, IViewModel;

        /// <summary>
        /// Determines whether the specified view model is on top.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <param name="viewModel">The view model.</param>
        /// <returns><c>true</c> if the specified view model is on top; otherwise, <c>false</c>.</returns>
        bool IsOnTop<TViewModel>(TViewModel viewModel) where TViewModel : class, IViewModel;

    }
}
