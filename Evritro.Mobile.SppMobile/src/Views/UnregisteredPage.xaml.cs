/*
 * Code-behind for the unregistered screen. It hides the navigation bar and folds this page's iOS
 * safe-area insets into a shared application resource. It also picks a cloud environment from a
 * "code:" prefix typed before the email address, and falls back to the first environment when the
 * picker loses focus with nothing chosen.
 */
using System;
using System.Linq;
using Flurl.Util;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.SppMobile.ViewModels;
using Evritro.Mobile.SppMobile.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.Xaml;
using iOSSpecific = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;

namespace Evritro.Mobile.SppMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [View]
    public partial class UnregisteredPage
    {
        #region Statics 
     
         
        #endregion 
         
        #region Constructors 
     
        public UnregisteredPage()
        {
            InitializeComponent();
             
            NavigationPage.SetHasNavigationBar(this, false);
            // Holds the raw insets this page contributed last time, so a later change replaces its
            // own left and right share instead of adding to it again.
            var applied = default(Thickness);
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName != nameof(iOSSpecific.Page.SafeAreaInsets))
                {
                    return;
                }

                var thickness = iOSSpecific.Page.SafeAreaInsets(On<iOS>());
                var own = thickness;

                if (Application.Current.Resources["SafeAreaInsets"] is Thickness insets)
                {
                    // Example: resource Left 20 from an earlier pass, applied.Left 20, new own
                    // Left 24 gives 24 + 20 - 20 = 24, not 44; Top and Bottom simply take the
                    // larger value.
                    thickness.Left += insets.Left - applied.Left;
                    thickness.Top = Math.Max(thickness.Top, insets.Top);
                    thickness.Bottom = Math.Max(thickness.Bottom, insets.Bottom);
                    thickness.Right += insets.Right - applied.Right;
                }
                // Store the page's unmerged insets, since the merged ones already contain the
                // shared resource.
                applied = own;

                Application.Current.Resources["SafeAreaInsets"] = thickness;

            };
        }
         
        #endregion 
         
        #region Event Handlers 
     
        private void EmailAddress_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Does nothing until the binding context is an UnregisteredViewModel.
            if (!(BindingContext is UnregisteredViewModel vm))
            {
                return;
            }

            var emailAddressSplit = vm.EmailAddress.SplitOnFirstOccurence(':');
            // Example: "gov:user@x" splits into "gov" and "user@x", so an environment whose Code
            // matches "gov" in any casing is chosen, or null if none matches.
            if (emailAddressSplit.Length > 1)
            {
                // if they have typed a colon then select/deselect the according cloud environment
                vm.SelectedCloudEnvironment = vm.CloudEnvironments
                    .FirstOrDefault(c => StringComparer.OrdinalIgnoreCase.Equals(emailAddressSplit[0], c.Code));
            }
            else
            {
                // if a non-public cloud environment has been set then clear it
                var envR = vm.SelectedCloudEnvironment;
                if (envR != null && !envR.IsPublic)
                {
                    vm.SelectedCloudEnvironment = null;
                }
            }
            
            vm.EmailAddressValid = vm.EmailAddress.IsPresent();
        }

        private void CloudEnvironment_OnUnfocused(object sender, FocusEventArgs e)
        {
            if (!(BindingContext is UnregisteredViewModel vm))
            {
                return;
            }

            if (vm.SelectedCloudEnvironment == null)
            {
                // Stays null when the environment list is empty.
                vm.SelectedCloudEnvironment = vm.CloudEnvironments.FirstOrDefault();
            }
        }
         
        #endregion
    }
}
