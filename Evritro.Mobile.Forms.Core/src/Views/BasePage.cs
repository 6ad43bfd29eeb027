/*
 * A content page that passes its lifecycle events to its view model when that view model is a
 * ViewModelBase. These events are appearing, disappearing, the back button and cleanup. The page
 * also exposes its navigation, alerts and action sheets through IPage and IDialogService by
 * explicit interface implementation, so callers can use it only through those interfaces.
 */
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.Forms.Core.ViewModels;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.Forms.Core.Views
{
    public class BasePage : ContentPage, IPage, IDialogService
    {
        /// <summary>
        /// Hides the base property so that callers get an IViewModel; a binding context of any
        /// other type is still stored but reads back as null.
        /// </summary>
        public new IViewModel BindingContext {
            get { return base.BindingContext as IViewModel; }
            set { base.BindingContext = value; }
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModelBase)?.OnBackButtonPressed();

            // The view model is told first, but nothing it returns is used, so the page's default
            // back handling alone decides the result.
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            (BindingContext as ViewModelBase)?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            (BindingContext as ViewModelBase)?.OnDisappearing();
        }

        public virtual void Cleanup()
        {
            (BindingContext as ViewModelBase)?.Cleanup();
        }

        INavigation IPage.Navigation
        {
            get { return base.Navigation; }
        }

        Task IDialogService.DisplayAlert(string title, string message, string cancel)
        {
            return base.DisplayAlert(title, message, cancel);
        }

        Task<bool> IDialogService.DisplayAlert(string title, string message, string accept, string cancel)
        {
            return base.DisplayAlert(title, message, accept, cancel);
        }

        Task<string> IDialogService.DisplayActionSheet(string title, string cancel, string destruction, string[] buttons)
        {
            return base.DisplayActionSheet(title, cancel, destruction, buttons);
        }
    }
}
