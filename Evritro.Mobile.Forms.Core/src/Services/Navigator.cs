/*
 * Drives navigation by view model. The view factory builds a page bound to a view model, the proxy
 * places it as the main page, on the navigation stack or on the modal stack, and the view model's
 * Start runs once the page is placed. View-model stacks are derived on each read from each page's
 * BindingContext. A push is skipped with a warning when the top of the target stack already holds
 * exactly the requested type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Evritro.Mobile.Forms.Core.Interfaces;

namespace Evritro.Mobile.Forms.Core.Services {
    /// <inheritdoc />
    public class Navigator : INavigator {
        public Navigator(ICurrentApplication application, 
            IPageResolver pageResolver, 
            IViewFactory viewFactory,
            INavigationProxy navProxy,
            ILogger<Navigator> logger) {
            _application = application;
            _viewFactory = viewFactory;
            _navigation = navProxy;
            _logger = logger;
        }

        private readonly ICurrentApplication _application;
        private readonly IViewFactory _viewFactory;
        private readonly INavigationProxy _navigation;
        private readonly ILogger _logger;
        
        /// <inheritdoc />
        public TViewModel StartNavigation<TViewModel>(bool useNavigation = true, System.Action<TViewModel> setStateAction = null) where TViewModel : class, IViewModel {
            // The factory creates the view model and applies setStateAction before the page is
            // shown.
            var page = _viewFactory.Resolve<TViewModel>(out var viewModel, setStateAction);
            _application.SetMainPage(page, useNavigation);
            // Start runs only after the page has been set as the main page.
            viewModel.Start();
            return viewModel;
        }

        /// <inheritdoc />
        public void StartNavigation<TViewModel>(TViewModel viewModel, bool useNavigation = true) where TViewModel : class, IViewModel {
            var page = _viewFactory.Resolve<TViewModel>(viewModel);
            _application.SetMainPage(page, useNavigation);
            viewModel.Start();
        }

        /// <inheritdoc />
        public async Task<IViewModel> PopAsync(bool animated = true) {
            // Cleanup runs on the popped page before its view model is handed back to the caller:
            // CustomNavigationPage's Popped handler runs it, so it is not called here a second time.
            var page = await _navigation.PopAsync(animated);
            return page.BindingContext;
        }

        /// <inheritdoc />
        public async Task<IViewModel> PopModalAsync(bool animated = true) {
            var page = await _navigation.PopModalAsync(animated);
            // Unlike PopAsync, this method runs cleanup itself, before it returns the view model.
            page.Cleanup();
            return page.BindingContext;
        }

        /// <inheritdoc />
        public IReadOnlyList<IViewModel> NavigationStack => GetViewModelStack();
        
        /// <inheritdoc />
        public IReadOnlyList<IViewModel> ModalStack => GetViewModelStack(true);

        /// <inheritdoc />
        public async Task PopToRootAsync(bool animated = true) {
            // The snapshot is taken before popping, because afterwards only the root remains. The
            // proxy returns a new list, so the pop does not change this one.
            var startingStack = _navigation.NavigationStack;
            await _navigation.PopToRootAsync(animated);
            // Cleans up the removed pages from the top down and skips the root, which stays. For a
            // stack of A, B, C it cleans C, then B, and leaves A. An empty stack skips the loop,
            // so First is never called on it.
            foreach (var page in startingStack.Reverse()) {
                if (page != startingStack.First()) {
                    page.Cleanup();
                }
            }
        }

        /// <inheritdoc />
        public async Task<TViewModel> PushAsync<TViewModel>(System.Action<TViewModel> setStateAction = null, bool animated = true) where TViewModel : class, IViewModel {
            // When the push is skipped, setStateAction is not run and Start is not called.
            if (!this.IsNavigationTopOfType<TViewModel>()) {
                var page = _viewFactory.Resolve<TViewModel>(out var viewModel, setStateAction);
                await _navigation.PushAsync(page, animated);
                // Start runs after the push completes, so the page is already on the stack when it
                // runs.
                viewModel.Start();
                return viewModel;
            }

            return this.DidntPushRequestedViewModel<TViewModel>();
        }

        /// <inheritdoc />
        public async Task<TViewModel> PushAsync<TViewModel>(TViewModel viewModel, bool animated = true) where TViewModel : class, IViewModel {
            if (!this.IsNavigationTopOfType<TViewModel>()) {
                var page = _viewFactory.Resolve(viewModel);
                await _navigation.PushAsync(page, animated);
                viewModel.Start();
                return viewModel;
            }

            return this.DidntPushRequestedViewModel<TViewModel>();
        }

        /// <inheritdoc />
        public async Task<TViewModel> PushModalAsync<TViewModel>(System.Action<TViewModel> setStateAction = null, bool animated = true) where TViewModel : class, IViewModel {
            if (!this.IsModalTopOfType<TViewModel>()) {
                var page = _viewFactory.Resolve<TViewModel>(out var viewModel, setStateAction);
                await _navigation.PushModalAsync(page, animated);
                viewModel.Start();
                return viewModel;
            }
            return this.DidntPushRequestedViewModel<TViewModel>(true);
        }

        /// <inheritdoc />
        public async Task<TViewModel> PushModalAsync<TViewModel>(TViewModel viewModel, bool animated = true) where TViewModel : class, IViewModel {
            if (!this.IsModalTopOfType<TViewModel>()) {
                var page = _viewFactory.Resolve(viewModel);
                await _navigation.PushModalAsync(page, animated);
                viewModel.Start();
                return viewModel;
            }
            return this.DidntPushRequestedViewModel<TViewModel>(true);
        }

        /// <inheritdoc />
        public bool IsNavigationTopOfType<TViewModel>() where TViewModel : class, IViewModel {
            // Compares exact runtime types, so a subclass on top does not match. For example, with
            // DerivedViewModel on top and TViewModel set to its base type, this returns false and
            // the push goes ahead.
            return NavigationStack.Count > 0 && NavigationStack.Last().GetType() == typeof(TViewModel);
        }

        /// <inheritdoc />
        public bool IsModalTopOfType<TViewModel>() where TViewModel : class, IViewModel {
            return ModalStack.Count > 0 && ModalStack.Last().GetType() == typeof(TViewModel);
        }

        /// <inheritdoc />
        public bool IsOnTop<TViewModel>(TViewModel viewModel) where TViewModel : class, IViewModel {
            // If the stack is not empty and either the modalTop or navTop are the same reference as the input then this ViewModel is active.
            return NavigationStack.Count > 0 && (viewModel == NavigationStack.Last() ||
                                                 (ModalStack.Count > 0 && viewModel == ModalStack.Last()));
        }

        /// <summary>
        /// Warn that the navigation has stopped because it was requested to add an identical viewmodel to the navigation stack
        /// </summary>
        /// <param name="modal"></param>
        /// <typeparam name="TViewModel"></typeparam>
        /// <returns></returns>
        private TViewModel DidntPushRequestedViewModel<TViewModel>(bool modal = false) where TViewModel: class, IViewModel {
            _logger.LogWarning($"Navigator ignored request to push ViewModel {typeof(TViewModel)} as a ViewModel of this type was already on top.");
            // The cast holds because the caller has just checked that the top's runtime type is
            // exactly TViewModel. The existing view model is returned instead of a new one.
            return (TViewModel) (modal ? ModalStack.Last() : NavigationStack.Last());
        }

        private List<IViewModel> GetViewModelStack(bool modal = false) {
            var stack = new List<IViewModel>();
            foreach (var page in modal? _navigation.ModalStack : _navigation.NavigationStack) {
                // Null entries from the proxy and pages without a BindingContext are skipped, so
                // these lists can be shorter than the page stacks.
                var viewModel = page?.BindingContext;
                if (viewModel != null) {
                    stack.Add(viewModel);
                }
            }
            return stack;
        }
    }
}
