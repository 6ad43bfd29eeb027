/*
 * A MAUI content view that shows an account's name and points balance and acts as a tappable
 * button. Bindable properties drive it: the account details fill the labels and pick a colour for
 * the balance, IsLoading swaps the account info for an activity indicator, and a tap runs the
 * bound command with its parameter. Text colour and the disabled dimming are read only in
 * OnParentSet, so changing TextColor or IsDisabled later does not restyle the labels.
 */
using System;
using System.Windows.Input;
using Evritro.Mobile.SppMobile.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.SppMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountButton : ContentView
    {
        public AccountButton()
        {
            InitializeComponent();
            // The recognizer covers the whole view. Command, IsDisabled and CommandParam are read
            // at each tap, so values bound after construction are still used.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // IsDisabled blocks execution even when CanExecute would return true.
                    // CommandParam goes to both CanExecute and Execute.
                    if (Command != null && !IsDisabled && Command.CanExecute(CommandParam))
                    {
                        Command.Execute(CommandParam);
                    }
                })
            });
        }

        #region ActiveAccountDetails

        public static readonly BindableProperty ActiveAccountDetailsProperty = BindableProperty.Create(
            nameof(ActiveAccountDetails),
            typeof(UserAccount),
            typeof(AccountButton), defaultValue: null,
            defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldVal, newVal) =>
            {
                var control = (AccountButton) bindable;
                var userAccount = (UserAccount) newVal;

                // An account whose Id is null is shown the same way as no account at all.
                if (userAccount != null && userAccount.Id != null)
                {
                    // With no soft limit the divisor is 1, and a limit below 1 is raised to 1 so
                    // the division cannot be by zero. For example, SoftLimit 200 and
                    // EffectiveBalance 150 give a ratio of 0.75.
                    var maxBalance = Math.Max(userAccount.SoftLimit ?? 1, 1);
                    // Format "0" rounds to a whole number. Without a limit the balance text ends
                    // in a trailing space, for example "150 ".
                    var softLimit = userAccount.SoftLimit != null ? $"/ {userAccount.SoftLimit:0}" : "";
                    var userBalance = userAccount.EffectiveBalance / maxBalance;
                    control.AccountName.Text = userAccount.AccountName;
                    control.Balance.Text = $"{userAccount.EffectiveBalance:0} {softLimit}";

                    // Balance colours: black with no limit, red above 100% of the limit, orange
                    // above 70%, and green otherwise. The ratio 0.75 from the example is orange,
                    // and exactly 0.7 is green.
                    if (userAccount.SoftLimit == null)
                        control.Balance.TextColor = Colors.Black;
                    else if (userBalance > 1)
                        control.Balance.TextColor = Colors.Red;
                    else if (userBalance > 0.7M)
                        control.Balance.TextColor = Colors.Orange;
                    else control.Balance.TextColor = Colors.Green;

                    control.BalanceDescription.Text = " points used";
                }
                else
                {
                    // Clearing the balance texts keeps values from a previous account off the
                    // screen.
                    control.AccountName.Text = "None Available";
                    control.Balance.Text = string.Empty;
                    control.BalanceDescription.Text = string.Empty;
                }
            });

        public UserAccount ActiveAccountDetails
        {
            get => (UserAccount) GetValue(ActiveAccountDetailsProperty);
            set
            {
                // Bindings set the value through SetValue directly, so this equality guard only
                // applies when the property is set from code.
                if (Equals(ActiveAccountDetails, value))
                    return;
                SetValue(ActiveAccountDetailsProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region IsDisabled

        /// <summary>
        /// The tap handler and OnParentSet read this value.
        /// </summary>
        public static BindableProperty IsDisabledProperty = BindableProperty.Create(
            nameof(IsDisabled),
            typeof(bool),
            typeof(AccountButton), false);

        public bool IsDisabled
        {
            get => (bool) GetValue(IsDisabledProperty);
            set
            {
                if (IsDisabled == value)
                    return;
                SetValue(IsDisabledProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region TextColor

        /// <summary>
        /// This is only the default. It takes effect in OnParentSet, not when it changes.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor),
            typeof(Color),
            typeof(AccountButton),
            Colors.Black,
            BindingMode.OneWay);

        public Color TextColor
        {
            get => (Color) GetValue(TextColorProperty);
            set
            {
                if (TextColor == value)
                    return;
                SetValue(TextColorProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region IsLoading

        public static BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading),
            typeof(bool),
            typeof(AccountButton),
            defaultValue: false,
            propertyChanged: (bindable, oldVal, newVal) =>
            {
                var control = (AccountButton) bindable;
                var value = (bool) newVal;
                // The indicator pair and the account-info pair are always shown opposite to each
                // other.
                control.LoadingActivityIndicatorContainer.IsVisible = value;
                control.BusyActivityIndicator.IsVisible = value;
                control.AccountInfoContainer.IsVisible = !value;
                control.Account.IsVisible = !value;
            });

        public bool IsLoading
        {
            get => (bool) GetValue(IsLoadingProperty);
            set
            {
                if (IsLoading == value)
                    return;
                SetValue(IsLoadingProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region Command

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command),
            typeof(ICommand),
            typeof(AccountButton));

        public ICommand Command
        {
            get => (ICommand) GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value))
                    return;
                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// The value is passed unchanged to the command on tap. Null is allowed.
        /// </summary>
        public static readonly BindableProperty CommandPropertyParam = BindableProperty.Create(
            nameof(CommandParam),
            typeof(object),
            typeof(AccountButton));

        public object CommandParam
        {
            get => GetValue(CommandPropertyParam);
            set
            {
                if (Equals(CommandParam, value))
                    return;
                SetValue(CommandPropertyParam, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs when the view is attached to or detached from a parent. It applies the TextColor
        /// and IsDisabled values current at that moment.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            // This sets BalanceLabel, not the Balance label, so the colour chosen from the usage
            // ratio is kept.
            BalanceLabel.TextColor = TextColor;
            BalanceDescription.TextColor = TextColor;
            // A disabled button is dimmed to half opacity, but it keeps its layout.
            AccountInfoContainer.Opacity = IsDisabled ? 0.5 : 1;
            AccountName.TextColor = TextColor;
            AccountName.Opacity = IsDisabled ? 0.5 : 1;
            // The icon is tinted by setting the font image colour on its image source, not on the
            // Image element itself.
            AccountIcon.Source.SetValue(FontImageSource.ColorProperty, TextColor);
            AccountIcon.Opacity = IsDisabled ? 0.5 : 1;
        }
    }
}
