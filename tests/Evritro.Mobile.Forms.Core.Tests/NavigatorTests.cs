/*
 * Drives the INavigator built by ConfigureCoreServices against a real MAUI Application, creating
 * its window directly. StartNavigation chooses the view model whose page becomes the window root,
 * so CreateWindow is called after it. PushAsync and PopAsync need the navigation page to have a
 * handler that finishes stack requests, which StackNavigationHandler supplies.
 */
using System.Threading.Tasks;
using Evritro.Mobile.Forms.Core.Exceptions;
using Evritro.Mobile.Forms.Core.Extensions;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.Tests.ViewModels;
using Evritro.Mobile.Forms.Core.Tests.Views;
using Evritro.Mobile.Forms.Core.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;

namespace Evritro.Mobile.Forms.Core.Tests
{
    public class NavigatorTests
    {
        private readonly INavigator _navigator;
        private readonly Application _application;

        public NavigatorTests()
        {
            // The synchronous dispatcher is installed before the Application is constructed, so
            // anything MAUI dispatches through it runs inline on the test thread.
            DispatcherProvider.SetCurrent(new SyncDispatcherProvider());
            _application = new Application();
            _navigator = new ServiceCollection()
                .AddLogging()
                .ConfigureCoreServices()
                .BuildServiceProvider()
                .GetRequiredService<INavigator>();
        }

        [Fact]
        public void StartNavigation_OpensThePageOfTheViewModelAsTheWindowRoot()
        {
            var viewModel = _navigator.StartNavigation<HomeViewModel>();
            var window = (Window)((IApplication)_application).CreateWindow(null);

            var navigationPage = Assert.IsType<CustomNavigationPage>(window.Page);
            var page = Assert.IsType<HomePage>(navigationPage.RootPage);
            Assert.Same(viewModel, page.BindingContext);
        }

        [Fact]
        public async Task PushThenPop_RunsTheLifecycleOnceEach()
        {
            _navigator.StartNavigation<HomeViewModel>();
            var window = (Window)((IApplication)_application).CreateWindow(null);
            // This handler finishes each push and pop request as soon as it is invoked, so the
            // awaited navigations return.
            window.Page.Handler = new StackNavigationHandler();

            var detail = await _navigator.PushAsync<DetailViewModel>();
            // Index 1 is the pushed view model; index 0 is still HomeViewModel.
            Assert.Same(detail, _navigator.NavigationStack[1]);
            var popped = await _navigator.PopAsync();

            Assert.Same(detail, popped);
            // The order is Started, Appeared, Disappeared, CleanedUp; after one push and one pop
            // each must be exactly 1.
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { detail.Started, detail.Appeared, detail.Disappeared, detail.CleanedUp });
            Assert.IsType<HomeViewModel>(Assert.Single(_navigator.NavigationStack));
        }

        [Fact]
        public void StartNavigation_ToAViewModelWithoutPage_ThrowsViewResolutionException()
        {
            // TestScreens defines no page for OrphanViewModel, so the navigator cannot resolve a
            // view for it.
            Assert.Throws<ViewResolutionException>(() => _navigator.StartNavigation<OrphanViewModel>());
        }
    }
}
