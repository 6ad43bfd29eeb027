using System.Linq;
using Evritro.Mobile.Forms.Core.Interfaces;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.Forms.Core.Services {
    /// <summary>
    /// Finds the topmost page of the application's main page: the top modal page if any, else
    /// the main page, and within a navigation page its current page.
    /// </summary>
    public class DefaultPageResolver : IPageResolver {
        /// <inheritdoc />
        public IPage CurrentPage {
            get {
                var page = Application.Current?.MainPage;
                if (page == null) {
                    return null;
                }

                page = page.Navigation.ModalStack.LastOrDefault() ?? page;
                if (page is NavigationPage navigationPage) {
                    page = navigationPage.CurrentPage;
                }

                return page as IPage;
            }
        }
    }
}
