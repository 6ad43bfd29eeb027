/*
 * Shows a popup that fades in and out and hands its taps to outside code. Its command and privacy
 * model arrive through bindable properties. A button tap runs the bound command, and a link tap
 * opens the model's privacy URL in a browser. Callers await ShowPopup and HidePopup to change its
 * visibility.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Evritro.Mobile.SppMobile.Interfaces;
using Evritro.Mobile.SppMobile.Models;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.SppMobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PrivacyDialogWrapper : ContentView
	{
		#region properties

		/// <summary>
		/// Each bindable property defaults to null and binds one-way, so the view only receives
		/// values from its binding source.
		/// </summary>
		public static readonly BindableProperty PrivacyCommandProperty =
			BindableProperty.Create(nameof(PrivacyCommand), typeof(ICommand), typeof(PrivacyDialogWrapper), default(ICommand), BindingMode.OneWay);

		public static readonly BindableProperty CommandPropertyParam =
			BindableProperty.Create(nameof(CommandParam), typeof(object), typeof(PrivacyDialogWrapper), default(object), BindingMode.OneWay);

		public static readonly BindableProperty PrivacyModalValueProperty =
			BindableProperty.Create(nameof(PrivacyModalValue), typeof(PrivacyModal), typeof(PrivacyDialogWrapper), default(PrivacyModal), BindingMode.OneWay);

		#endregion

		ILocalize _stringService;

		Label Text1;

		public PrivacyDialogWrapper()
		{
			InitializeComponent();  
		}

		/// <summary>
		/// FadeTo animates Opacity to 1 over 250 ms, so callers that await it continue only once
		/// the popup is fully visible.
		/// </summary>
		public async Task ShowPopup()
		{
			await this.FadeTo(1, 250);
		}

		public async Task HidePopup()
		{
			await this.FadeTo(0, 250);
		}

		public ICommand PrivacyCommand
		{
			get { return (ICommand)GetValue(PrivacyCommandProperty); }
			set
			{
				// Returns early when the value is unchanged, which avoids a redundant change
				// notification; bindings write through SetValue directly and bypass this setter.
				if (Equals(PrivacyCommand, value)) return;
				SetValue(PrivacyCommandProperty, value);
				OnPropertyChanged(nameof(PrivacyCommand));
			}
		}

		public object CommandParam
		{
			get { return GetValue(CommandPropertyParam); }
			set
			{
				if (Equals(CommandParam, value)) return;
				SetValue(CommandPropertyParam, value);
				OnPropertyChanged(nameof(CommandParam));
			}
		}

        public PrivacyModal PrivacyModalValue
        {
            get { return (PrivacyModal)GetValue(PrivacyModalValueProperty); }
            set
            {
                if (Equals(PrivacyModalValue, value)) return;
                SetValue(PrivacyModalValueProperty, value);
                OnPropertyChanged(nameof(PrivacyModalValue));
            }
        }

        void OnButtonClicked(object sender, EventArgs e)
		{
			// Does nothing when no command is bound.
			PrivacyCommand?.Execute(null);
		}

		void OnHyperlinkClicked(object sender, EventArgs e)
		{
			// PrivacyModalValue must be set before the link is tapped, because its PrivacyUrl is
			// read without a check; SystemPreferred uses the platform's in-app browser where one
			// exists.
			Browser.OpenAsync(PrivacyModalValue.PrivacyUrl, new BrowserLaunchOptions
			{
				LaunchMode = BrowserLaunchMode.SystemPreferred,
				TitleMode = BrowserTitleMode.Default
			});
		}
	}
}
