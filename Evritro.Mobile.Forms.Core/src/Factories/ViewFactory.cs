using System;
using System.Collections.Generic;
using Evritro.Mobile.Forms.Core.Exceptions;
using Evritro.Mobile.Forms.Core.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace Evritro.Mobile.Forms.Core.Factories
{
    /// <summary>
    /// Creates the page of a view model: both come from the service provider, the page type from
    /// <see cref="Register{TViewModel, TView}"/> or else from the <see cref="IPageModelMapper"/>
    /// naming convention.
    /// </summary>
    /// <seealso cref="Evritro.Mobile.Forms.Core.Interfaces.IViewFactory" />
    public class ViewFactory : IViewFactory
    {
        /// <summary>
        /// The registered view types by view model type
        /// </summary>
        private readonly IDictionary<Type, Type> _map = new Dictionary<Type, Type>();

        /// <summary>
        /// The service provider
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// The page model mapper
        /// </summary>
        private readonly IPageModelMapper _pageModelMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewFactory"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="pageModelMapper">The page model mapper.</param>
        public ViewFactory(IServiceProvider serviceProvider, IPageModelMapper pageModelMapper)
        {
            _serviceProvider = serviceProvider;
            _pageModelMapper = pageModelMapper;
        }

        /// <inheritdoc />
        public void Register<TViewModel, TView>()
            where TViewModel : class, IViewModel
            where TView : IPage
        {
            _map[typeof(TViewModel)] = typeof(TView);
        }

        /// <inheritdoc />
        public IPage Resolve<TViewModel>(TViewModel viewModel)
            where TViewModel : class, IViewModel
        {
            var view = CreateView(viewModel.GetType());
            view.BindingContext = viewModel;
            return view;
        }

        /// <inheritdoc />
        public IPage Resolve<TViewModel>(Action<TViewModel> setStateAction = null)
            where TViewModel : class, IViewModel
        {
            return Resolve(out TViewModel _, setStateAction);
        }

        /// <inheritdoc />
        public IPage Resolve<TViewModel>(out TViewModel viewModel, Action<TViewModel> setStateAction = null)
            where TViewModel : class, IViewModel
        {
            viewModel = ActivatorUtilities.GetServiceOrCreateInstance<TViewModel>(_serviceProvider);
            var view = CreateView(typeof(TViewModel));

            // The state is set before binding, so the page binds to the view model as the caller
            // prepared it.
            if (setStateAction != null)
            {
                viewModel.SetState(setStateAction);
            }

            view.BindingContext = viewModel;
            return view;
        }

        /// <summary>
        /// Creates the view of the view model type.
        /// </summary>
        /// <param name="viewModelType">Type of the view model.</param>
        /// <returns>IPage.</returns>
        /// <exception cref="ViewResolutionException">No view type is found for the view model.</exception>
        /// <exception cref="ViewCorruptionException">The view found is not an <see cref="IPage"/>.</exception>
        private IPage CreateView(Type viewModelType)
        {
            if (!_map.TryGetValue(viewModelType, out var viewType))
            {
                viewType = Type.GetType(_pageModelMapper.GetPageTypeName(viewModelType));
            }

            if (viewType == null)
            {
                throw new ViewResolutionException($"No view is registered or named for the view model {viewModelType.FullName}");
            }

            if (ActivatorUtilities.GetServiceOrCreateInstance(_serviceProvider, viewType) is not IPage view)
            {
                throw new ViewCorruptionException($"The view {viewType.FullName} of the view model {viewModelType.FullName} is not an IPage");
            }

            return view;
        }
    }
}
