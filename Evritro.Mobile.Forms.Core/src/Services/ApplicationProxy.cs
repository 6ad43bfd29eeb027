using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.Views;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.Forms.Core.Services {
    /// <summary>
    /// Gives the navigator the current application's main page, the root page of its window.
    /// </summary>
    public class ApplicationProxy : ICurrentApplication {
        private readonly IPageResolver _pageResolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationProxy"/> class.
        /// </summary>
        /// <param name="pageResolver">The page resolver.</param>
        public ApplicationProxy(IPageResolver pageResolver) {
            _pageResolver = pageResolver;
        }

        /// <summary>
        /// The main page itself, or the root page of the navigation page that wraps it.
        /// </summary>
        public IPage MainPage {
            get {
                var page = Application.Current.MainPage;
                return (page is NavigationPage navigationPage ? navigationPage.RootPage : page) as IPage;
            }
        }

        /// <inheritdoc />
        public IPage CurrentPage => _pageResolver.CurrentPage;

        /// <summary>
        /// With navigation the page becomes the root of a new <see cref="CustomNavigationPage"/>,
        /// so pages can be pushed on it; the window shows whichever page is set here.
        /// </summary>
        public void SetMainPage(IPage mainPage, bool useNavigation) {
            Application.Current.MainPage = useNavigation ? new CustomNavigationPage(mainPage) : (Page)mainPage;
        }
    }
}
