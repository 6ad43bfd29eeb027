/*
 * Builds the main page's view tree in code and binds each control to a property or command named
 * through nameof on MainViewModel. No binding source is set here, so every binding resolves
 * against the page's inherited BindingContext. The visible controls sit in a vertical stack inside
 * a ScrollView. The privacy dialog and the accounts overlay share the same Grid cell and are
 * layered above that stack. Several controls are kept in fields, while the rest exist only as
 * locals inside the tree.
 */
using System;
using Microsoft.Maui.Controls;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.SppMobile.ViewModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Xaml;
using Evritro.Mobile.SppMobile.Models;

namespace Evritro.Mobile.SppMobile.Views
{
    public partial class MainPage : BaseSppPage
    {
        /// <summary>
        /// These five fields are assigned only inside BuildLayout, so they stay null until it has
        /// run.
        /// </summary>
        private ActivityIndicator BusyActivityIndicator;
        private Image BtnIcon;
        private Label Version;
        private PrivacyDialogWrapper CustomPopupWrapper;
        private Accounts Accounts;

        /// <summary>
        /// Creates and binds every control first, then assigns Content once at the end. Calling it
        /// again replaces the whole tree and points the fields at the new instances.
        /// </summary>
        private void BuildLayout()
        {
            // IsEnabled here follows ButtonEnabled, the same flag used by the settings icon and
            // the main button, so one view-model value enables or disables all three together.
            var resetButton = new Button();
            resetButton.SetBinding(Button.TextProperty, nameof(MainViewModel.LogoutButtonTitle));
            resetButton.SetBinding(VisualElement.IsEnabledProperty, nameof(MainViewModel.ButtonEnabled));
            resetButton.SetBinding(Button.CommandProperty, nameof(MainViewModel.ResetApplicationCommand));

            // Both IsRunning and IsVisible follow IsBusy, so the indicator is hidden rather than
            // merely stopped when IsBusy is false.
            this.BusyActivityIndicator = new ActivityIndicator();
            this.BusyActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(MainViewModel.IsBusy));
            this.BusyActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.IsBusy));

            this.BtnIcon = new Image();
            this.BtnIcon.SetBinding(VisualElement.IsEnabledProperty, nameof(MainViewModel.ButtonEnabled));
            this.BtnIcon.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.ShowSettingButton));
            // Image has no Command property, so a TapGestureRecognizer carries ShowSettingsCommand
            // instead.
            var settingsTap = new TapGestureRecognizer();
            settingsTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MainViewModel.ShowSettingsCommand));
            this.BtnIcon.GestureRecognizers.Add(settingsTap);
            // A fixed AutomationId lets UI automation find this icon regardless of its image; the
            // help button gets "Help" the same way.
            this.BtnIcon.AutomationId = "Settings";

            // The counts and their caption texts are separate labels, each bound to its own
            // view-model property.
            var jobCountLabel = new Label();
            jobCountLabel.SetBinding(Label.TextProperty, nameof(MainViewModel.TotalJobCount));
            var documentCounterLabel = new Label();
            documentCounterLabel.SetBinding(Label.TextProperty, nameof(MainViewModel.DocumentCounterText));
            var pageCounterLabel = new Label();
            pageCounterLabel.SetBinding(Label.TextProperty, nameof(MainViewModel.TotalPageCounterText));
            var pageCountLabel = new Label();
            pageCountLabel.SetBinding(Label.TextProperty, nameof(MainViewModel.TotalPageCount));

            var mainButton = new Button();
            mainButton.SetBinding(VisualElement.IsEnabledProperty, nameof(MainViewModel.ButtonEnabled));
            mainButton.SetBinding(Button.TextProperty, nameof(MainViewModel.ButtonText));
            mainButton.SetBinding(Button.CommandProperty, nameof(MainViewModel.ButtonCommand));

            var jobListButton = new Button();
            jobListButton.SetBinding(Button.TextProperty, nameof(MainViewModel.JobListButtonText));
            jobListButton.SetBinding(Button.CommandProperty, nameof(MainViewModel.JobListButtonCommand));
            var jobListIndicator = new ActivityIndicator();
            // Unlike BusyActivityIndicator, only IsRunning is bound here, so this indicator stays
            // in the layout when IsBusy is false.
            jobListIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(MainViewModel.IsBusy));

            var activeAccountLabel = new Label();
            // A dotted path binding reads AccountName from the object held in ActiveAccount, so
            // the label depends on both the outer and inner property.
            activeAccountLabel.SetBinding(Label.TextProperty, $"{nameof(MainViewModel.ActiveAccount)}.{nameof(UserAccount.AccountName)}");
            var accountsIndicator = new ActivityIndicator();
            accountsIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(MainViewModel.IsLoadingAccounts));
            var accountFrame = new Frame
            {
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { activeAccountLabel, accountsIndicator }
                }
            };
            // When DisabledAccountButton is true, the frame drops to half opacity and becomes
            // InputTransparent, so taps pass through and ShowAccountsCommand is not run. When the
            // value changes away from true, the trigger's setters are undone.
            var disabledAccountTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding(nameof(MainViewModel.DisabledAccountButton)),
                Value = true
            };
            disabledAccountTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
            disabledAccountTrigger.Setters.Add(new Setter { Property = VisualElement.InputTransparentProperty, Value = true });
            accountFrame.Triggers.Add(disabledAccountTrigger);
            // The whole account chip, including its tap handler, is shown only when
            // BillingAccountEnabled is true.
            accountFrame.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.BillingAccountEnabled));
            var accountsTap = new TapGestureRecognizer();
            accountsTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MainViewModel.ShowAccountsCommand));
            accountFrame.GestureRecognizers.Add(accountsTap);

            // The profile button appears only when ShowProfileDownload is true.
            var profileButton = new Button();
            profileButton.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.ShowProfileDownload));
            profileButton.SetBinding(Button.CommandProperty, nameof(MainViewModel.DownloadProfileCommand));

            var mainLabel2 = new Label();
            mainLabel2.SetBinding(Label.TextProperty, nameof(MainViewModel.MainLabel2));
            var mainLabel3 = new Label();
            mainLabel3.SetBinding(Label.TextProperty, nameof(MainViewModel.MainLabel3));

            var helpButton = new Button();
            helpButton.SetBinding(Button.CommandProperty, nameof(MainViewModel.HelpCommand));
            helpButton.AutomationId = "Help";
            var printWithMobileLabel = new Label();
            printWithMobileLabel.SetBinding(Label.TextProperty, nameof(MainViewModel.PrintWithMobileText));
            // The help button and its label share one visibility flag through this container, so
            // MobilePrintReady shows or hides them as a pair.
            var mobilePrintLayout = new StackLayout
            {
                Children = { helpButton, printWithMobileLabel }
            };
            mobilePrintLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.MobilePrintReady));

            this.Version = new Label();
            this.Version.SetBinding(Label.TextProperty, nameof(MainViewModel.BuildVersion));

            // The dialog receives its content and close command through its own bindable
            // properties, and it appears while ShowPrivacyModal is true.
            this.CustomPopupWrapper = new PrivacyDialogWrapper();
            this.CustomPopupWrapper.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.ShowPrivacyModal));
            this.CustomPopupWrapper.SetBinding(PrivacyDialogWrapper.PrivacyModalValueProperty, nameof(MainViewModel.PrivacyModalValue));
            this.CustomPopupWrapper.SetBinding(PrivacyDialogWrapper.PrivacyCommandProperty, nameof(MainViewModel.CloseModalCommand));

            this.Accounts = new Accounts();
            // The accounts overlay is visible only while ShowAccountModal is true.
            this.Accounts.SetBinding(VisualElement.IsVisibleProperty, nameof(MainViewModel.ShowAccountModal));
            // The overlay gets its accounts, state and commands as on the job list page, so it can
            // be filled, refreshed, picked from and closed.
            this.Accounts.SetBinding(Accounts.AccountDetailsProperty, nameof(MainViewModel.AccountModalValue));
            this.Accounts.SetBinding(Accounts.IsRefreshingProperty, nameof(MainViewModel.IsRefreshingAccounts));
            this.Accounts.SetBinding(Accounts.IsLoadingProperty, nameof(MainViewModel.IsLoadingAccounts));
            this.Accounts.SetBinding(Accounts.ErrorMessageProperty, nameof(MainViewModel.AccountError));
            this.Accounts.SetBinding(Accounts.SelectionChangedCommandProperty, nameof(MainViewModel.ItemSelectedCommand));
            this.Accounts.SetBinding(Accounts.RefreshCommandProperty, nameof(MainViewModel.RefreshAccountCommand));
            this.Accounts.SetBinding(Accounts.CloseCommandProperty, nameof(MainViewModel.CloseAccountsCommand));

            // The Grid declares no rows or columns, so all three children share one cell, and
            // later children draw on top. The privacy dialog therefore covers the scroll view, and
            // the accounts overlay covers both when shown.
            Content = new Grid
            {
                Children =
                {
                    new ScrollView
                    {
                        // The order of this Children list is the top-to-bottom order on screen.
                        Content = new StackLayout
                        {
                            Children =
                            {
                                resetButton,
                                this.BusyActivityIndicator,
                                this.BtnIcon,
                                jobCountLabel,
                                documentCounterLabel,
                                pageCounterLabel,
                                pageCountLabel,
                                mainButton,
                                jobListButton,
                                jobListIndicator,
                                accountFrame,
                                profileButton,
                                mainLabel2,
                                mainLabel3,
                                mobilePrintLayout,
                                this.Version
                            }
                        }
                    },
                    this.CustomPopupWrapper,
                    this.Accounts
                }
            };
        }
    }
}
