using System;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Interface IViewFactory
    /// </summary>
    public interface IViewFactory
    {
        /// <summary>
        /// Registers the specified T view model.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <typeparam name="TView">The type of the t view.</typeparam>
        void Register<TViewModel, TView>()
            where TViewModel : class, IViewModel
            where TView : IPage;

        /// <summary>
        /// Resolves the specified t view model.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <param name="viewModel">The view model.</param>
        /// <returns>IPage.</returns>
        IPage Resolve<TViewModel>(TViewModel viewModel)
            where TViewModel : class, IViewModel;

        /// <summary>
        /// Resolves the specified set state action.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <param name="setStateAction">The set state action.</param>
        /// <returns>IPage.</returns>
        IPage Resolve<TViewModel>(Action<TViewModel> setStateAction = null)
            where TViewModel : class, IViewModel;

        /// <summary>
        /// Resolves the specified view model.
        /// </summary>
        /// <typeparam name="TViewModel">The type of the t view model.</typeparam>
        /// <param name="viewModel">The view model.</param>
        /// <param name="setStateAction">The set state action.</param>
        /// <returns>IPage.</returns>
        IPage Resolve<TViewModel>(out TViewModel viewModel, Action<TViewModel> setStateAction = null)
            where TViewModel : class, IViewModel;
    }
}
