using System.Threading.Tasks;
using Evritro.Mobile.Forms.Core.Interfaces;

namespace Evritro.Mobile.Forms.Core.Services {
    /// <summary>
    /// Shows dialogs on the topmost page.
    /// </summary>
    public class DialogService : IDialogService {
        private readonly IPageResolver _pageResolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogService"/> class.
        /// </summary>
        /// <param name="pageResolver">The page resolver.</param>
        public DialogService(IPageResolver pageResolver) {
            _pageResolver = pageResolver;
        }

        /// <inheritdoc />
        public Task DisplayAlert(string title, string message, string cancel) {
            return _pageResolver.CurrentPage.DisplayAlert(title, message, cancel);
        }

        /// <inheritdoc />
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) {
            return _pageResolver.CurrentPage.DisplayAlert(title, message, accept, cancel);
        }

        /// <inheritdoc />
        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons) {
            return _pageResolver.CurrentPage.DisplayActionSheet(title, cancel, destruction, buttons);
        }
    }
}
