/*
 * Adapts the app's IPage abstraction to MAUI navigation on whichever page the page resolver
 * reports as current. IPage arguments are checked as MAUI Page before each call, and popped pages
 * are checked as IPage after it; a mismatch throws ViewCorruptionException. The stack properties
 * copy MAUI's stacks into new IPage lists, and the overloads without an animated flag pass true.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evritro.Mobile.Forms.Core.Exceptions;
using Evritro.Mobile.Forms.Core.Extensions;
using Evritro.Mobile.Forms.Core.Interfaces;
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.Forms.Core.Services {
    /// <summary>
    /// Proxies Navigation calls to the current active Navigation
    /// </summary>
    public class NavigationProxy : INavigationProxy {
        /// <summary>
        /// Read again on every access, so each call acts on the navigation of the page that is
        /// current at that moment, not the one that was current at construction.
        /// </summary>
        private INavigation Navigation => _pageResolver.CurrentPage.Navigation;
        
        private readonly IPageResolver _pageResolver;

        /// <inheritdoc />
        public IReadOnlyList<IPage> NavigationStack {
            get {
                var stack = new List<IPage>();
                // Builds a fresh list on each read, so a caller holding it does not see later
                // pushes or pops. A page that is not an IPage becomes a null entry, which keeps
                // the count and positions equal to MAUI's stack.
                Navigation.NavigationStack.ForEach(page => stack.Add(page as IPage));
                return stack;
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<IPage> ModalStack {
            get {
                var stack = new List<IPage>();
                // Copies the modal stack in the same way, with null entries again marking pages
                // that are not IPage.
                Navigation.ModalStack.ForEach(page => stack.Add(page as IPage));
                return stack;
            }
        }
        
        /// <summary>
        /// Construct the NavigationProxy object to use the application's current page as a basis for the navigation
        /// </summary>
        /// <param name="pageResolver"></param>
        public NavigationProxy(IPageResolver pageResolver) {
            _pageResolver = pageResolver;
        }
        
        /// <inheritdoc />
        public void RemovePage(IPage page) {
            // MAUI navigation takes only Page objects, so an IPage that is not also a
            // Page is rejected before anything changes.
            if (page is not Page xPage) {
                throw new ViewCorruptionException("Attempt to remove a view from the view hierarchy which is not a Page");
            }

            Navigation.RemovePage(xPage);
        }

        /// <inheritdoc />
        public void InsertPageBefore(IPage page, IPage before) {
            // Both arguments must be Page; if either is not, nothing is inserted.
            if (page is not Page xPage || before is not Page xBefore) {
                throw new ViewCorruptionException("Attempt to modify the view hierarchy would result in corruption");
            }

            Navigation.InsertPageBefore(xPage, xBefore);
        }

        /// <inheritdoc />
        public async Task PushAsync(IPage page) {
            // Delegates with animation on, as the other parameterless overloads do.
            await PushAsync(page, true);
        }

        /// <inheritdoc />
        public async Task<IPage> PopAsync() {
            return await PopAsync(true);
        }

        /// <inheritdoc />
        public async Task PopToRootAsync() {
            await Navigation.PopToRootAsync(true);
        }

        /// <inheritdoc />
        public async Task PushModalAsync(IPage page) {
            await PushModalAsync(page, true);
        }

        /// <inheritdoc />
        public async Task<IPage> PopModalAsync() {
            return await PopModalAsync(true);
        }

        /// <inheritdoc />
        public async Task PushAsync(IPage page, bool animated) {
            if (page is not Page xPage) {
                throw new ViewCorruptionException("Attmpet to push a view into the view hierarchy which is not a Page");
            }
            await Navigation.PushAsync(xPage, animated);
        }

        /// <inheritdoc />
        public async Task<IPage> PopAsync(bool animated) {
            // The check comes after MAUI has already popped the page, so when it throws the page
            // is already gone from the stack. A null result from the pop also fails the pattern
            // and throws.
            if (await Navigation.PopAsync(animated) is not IPage result) {
                throw new ViewCorruptionException("View hierarchy has been corrupted with non-IPages");
            }

            return result;
        }

        /// <inheritdoc />
        public async Task PopToRootAsync(bool animated) {
            await Navigation.PopToRootAsync(animated);
        }

        /// <inheritdoc />
        public async Task PushModalAsync(IPage page, bool animated) {
            if (page is not Page xPage) {
                throw new ViewCorruptionException("Attmpet to push a view into the view hierarchy which is not a Page");
            }
            await Navigation.PushModalAsync(xPage, animated);
        }

        /// <inheritdoc />
        public async Task<IPage> PopModalAsync(bool animated) {
            // As in PopAsync, the modal page has already been removed when this throws.
            if (await Navigation.PopModalAsync(animated) is not IPage result) {
                throw new ViewCorruptionException("View hierarchy has been corrupted with non-IPages");
            }

            return result;
        }
    }
}
