/*
 * Shows a titled, refreshable list of accounts with busy, loading and error overlays, driven
 * entirely by bindable properties that its owner sets. Each property's change callback pushes the
 * new value straight into a named element from the XAML, so those elements hold the display state
 * and nothing is recomputed later. Several callbacks write the same element: IsBusy, IsDisabled
 * and IsLoading each set AccountList.IsEnabled from their own value alone, so whichever of them
 * changed last decides. User actions flow back out only through commands: the close button runs
 * CloseCommand, a selection runs SelectionChangedCommand with the chosen account, and
 * pull-to-refresh runs RefreshCommand.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Evritro.Mobile.SppMobile.Models;

namespace Evritro.Mobile.SppMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Accounts : ContentView
    {
        public Accounts()
        {
            // Builds the XAML tree and assigns the named fields such as AccountList. Every
            // property callback below dereferences them, so they must exist before any value is
            // set.
            InitializeComponent();
        }

        /// <summary>
        /// Has no change callback, because the command is read only when the button is clicked.
        /// </summary>
        public static readonly BindableProperty CloseCommandProperty = BindableProperty.Create(
            "CloseCommand",
            typeof(ICommand),
            typeof(Accounts),
            null,
            BindingMode.OneWay);

        public ICommand CloseCommand
        {
            get { return (ICommand)GetValue(CloseCommandProperty); }
            set
            {
                // Skips SetValue when the value is unchanged. Bindings write through SetValue
                // directly, so this check and the OnPropertyChanged call only run when code
                // assigns the property. The same pattern repeats in every setter below.
                if (Equals(CloseCommand, value))
                {
                    return;
                }

                SetValue(CloseCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Feeds the list from the model's Accounts collection. A null model leaves the list with
        /// no source.
        /// </summary>
        public static readonly BindableProperty AccountDetailsProperty = BindableProperty.Create(
            "AccountDetails",
            typeof(AccountModal),
            typeof(Accounts),
            null,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (Accounts)bindable;
                var value = (AccountModal)newVal;
                // A new list replaces the old items outright; no model clears the list.
                view.AccountList.ItemsSource = value?.Accounts;
                // Drops any selection from the previous list. The resulting selection-changed
                // event carries an empty selection, which OnItemSelected ignores, so no command
                // runs.
                view.AccountList.SelectedItem = null;
            });

        public AccountModal AccountDetails
        {
            get
            {
                return (AccountModal)GetValue(AccountDetailsProperty);
            }
            set
            {
                if (Equals(AccountDetails, value))
                {
                    return;
                }

                SetValue(AccountDetailsProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The callback only fires when the stored value actually changes, so setting true twice
        /// shows the indicator once.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(
            "IsBusy",
            typeof(bool),
            typeof(Accounts),
            false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (Accounts)bindable;
                var busy = (bool)newVal;

                view.BusyActivityIndicatorContainer.IsVisible = busy;
                view.BusyActivityIndicator.IsVisible = busy;
                view.BusyActivityIndicator.IsRunning = busy;
                // Blocks taps while busy. Setting IsBusy back to false re-enables the list even if
                // IsDisabled or IsLoading is still true.
                view.AccountList.IsEnabled = !busy;
            });

        public bool IsBusy
        {
            get
            {
                return (bool)GetValue(IsBusyProperty);
            }
            set
            {
                if (IsBusy == value)
                {
                    return;
                }

                SetValue(IsBusyProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A null title clears the label text.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            "Title",
            typeof(string),
            typeof(Accounts),
            null,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (Accounts)bindable;
                var title = (string)newVal;

                view.TitleLabel.Text = title;
            });

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                // Compares by exact characters, so a change in letter case counts as a new title.
                if (string.Equals(Title, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TitleProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Has no callback, because the command is looked up only when a selection happens.
        /// </summary>
        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(
            "SelectionChangedCommand",
            typeof(ICommand),
            typeof(Accounts),
            null,
            BindingMode.OneWay);

        public ICommand SelectionChangedCommand
        {
            get { return (ICommand)GetValue(SelectionChangedCommandProperty); }
            set
            {
                if (Equals(SelectionChangedCommand, value))
                {
                    return;
                }

                SetValue(SelectionChangedCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(
           "RefreshCommand",
           typeof(ICommand),
           typeof(Accounts),
           null,
           BindingMode.OneWay,
           propertyChanged: (bindable, oldVal, newVal) =>
           {
               var view = (Accounts)bindable;
               var value = (ICommand)newVal;
               // Pull-to-refresh on AccountRefreshView runs this command. A null value leaves the
               // gesture with nothing to run.
               view.AccountRefreshView.Command = value;
           });

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(RefreshCommandProperty); }
            set
            {
                if (Equals(RefreshCommand, value))
                {
                    return;
                }

                SetValue(RefreshCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty IsDisabledProperty = BindableProperty.Create(
            "IsDisabled",
            typeof(bool),
            typeof(Accounts),
            false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (Accounts)bindable;
                var value = (bool)newVal;
                // With SelectionMode.None no item can be selected, so OnItemSelected and
                // SelectionChangedCommand are never reached while disabled.
                view.AccountList.SelectionMode = value == true ? SelectionMode.None : SelectionMode.Single;
                view.AccountList.IsEnabled = !value;
            });

        public bool IsDisabled
        {
            get
            {
                return (bool)GetValue(IsDisabledProperty);
            }
            set
            {
                if (IsDisabled == value)
                {
                    return;
                }

                SetValue(IsDisabledProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(
            "ErrorMessage",
            typeof(string),
            typeof(Accounts),
            null,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (Accounts)bindable;
                var value = (string)newVal;
                // Null and empty strings both hide the error area. For example, "Timeout" shows
                // the text, container and icon, while "" hides all three and leaves the label
                // empty.
                var isVisible = string.IsNullOrEmpty(value) == false;

                view.ErrorMessageTxt.Text = value;
                view.ErrorMessageTxt.IsVisible = isVisible;
                view.ErrorContainer.IsVisible = isVisible;
                view.WarningIcon.IsVisible = isVisible;
                view.WarningIcon.IsVisible = isVisible;
            });

        public string ErrorMessage
        {
            get
            {
                return (string)GetValue(ErrorMessageProperty);
            }
            set
            {
                if (string.Equals(ErrorMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(ErrorMessageProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only the owner's value flows into the refresh view. Nothing here reads the refresh
        /// view's own IsRefreshing back into this property.
        /// </summary>
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(
            "IsRefreshing",
            typeof(bool),
            typeof(Accounts),
            false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var view = (Accounts)bindable;
                var value = (bool)newVal;

                // Drives the refresh spinner directly, so the owner must set this to false for the
                // spinner to stop.
                view.AccountRefreshView.IsRefreshing = value;
            });

        public bool IsRefreshing
        {
            get
            {
                return (bool)GetValue(IsRefreshingProperty);
            }
            set
            {
                if (IsRefreshing == value)
                {
                    return;
                }

                SetValue(IsRefreshingProperty, value);
                OnPropertyChanged();
            }
        }

        public static BindableProperty IsLoadingProperty = BindableProperty.Create(
            "IsLoading",
            typeof(bool),
            typeof(Accounts),
            false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var page = (Accounts)bindable;
                var isLoading = (bool)newValue;
                page.LoadingActivityIndicatorContainer.IsVisible = isLoading;
                // Disables pull-to-refresh as well as the list, so neither gesture can start while
                // the loading overlay is shown.
                page.AccountRefreshView.IsEnabled = !isLoading;
                page.AccountList.IsEnabled = !isLoading;
            }
        );

        public bool IsLoading
        {
            get
            {
                return (bool)GetValue(IsLoadingProperty);
            }
            set
            {
                if (IsLoading == value)
                {
                    return;
                }

                SetValue(IsLoadingProperty, value);
                OnPropertyChanged();
            }
        }

        void OnButtonClicked(object sender, EventArgs e)
        {
            // With no command bound the click does nothing. No parameter is passed.
            CloseCommand?.Execute(null);
        }

        void OnItemSelected(object sender, SelectionChangedEventArgs e)
        {
            // An empty selection is ignored. This happens when SelectedItem is reset to null, for
            // example after AccountDetails changes.
            if (e.CurrentSelection.Count == 0)
            {
                return;
            }

            // Only the first selected item is used, matching single-selection mode. The cast
            // requires the list items to be UserAccount instances; any other item type throws
            // here.
            SelectionChangedCommand?.Execute((UserAccount)e.CurrentSelection[0]);
        }
    }
}
