/*
 * Builds the main page without a navigation bar and, on each safe-area change, merges this page's
 * iOS insets into the app-wide "SafeAreaInsets" resource.
 */
using Evritro.Mobile.Forms.Core.Attributes;
using System;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.SppMobile.Views
{
	[XamlFilePath("Views/MainPage.xaml")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[View]
	public partial class MainPage : BaseSppPage
	{
		public MainPage()
		{
			// There is no MainPage.xaml: BuildLayout (MainPage.Layout.cs) builds the page in code.
			BuildLayout();
			NavigationPage.SetHasNavigationBar(this, false);

			// Remembers the insets this page last wrote, so an update replaces its own earlier
			// share instead of adding it twice.
			var applied = default(Thickness);
			PropertyChanged += (sender, args) =>
			{
				if (args.PropertyName != "SafeAreaInsets") return;
				var insets = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(On<iOS>());
				var own = insets;
				// If the stored value is not a Thickness, the page's own insets are written as
				// they are.
				if (Application.Current.Resources["SafeAreaInsets"] is Thickness)
				{
					var existing = (Thickness)Application.Current.Resources["SafeAreaInsets"];
					// Left and right swap out this page's old share: stored 10, old 4, new 6 gives
					// 12. Top and bottom keep the larger value.
					insets.Left += existing.Left - applied.Left;
					insets.Top = Math.Max(insets.Top, existing.Top);
					insets.Bottom = Math.Max(insets.Bottom, existing.Bottom);
					insets.Right += existing.Right - applied.Right;
				}
				applied = own;
				Application.Current.Resources["SafeAreaInsets"] = insets;
			};
		}
	}
}
