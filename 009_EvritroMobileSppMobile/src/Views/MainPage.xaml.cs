using Evritro.Mobile.Forms.Core.Attributes;
using System;
using System.Linq;
using Xamarin.CommunityToolkit;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Evritro.Mobile.SppMobile.Views
{
	[XamlFilePath("Views/MainPage.xaml")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[View]
	public partial class MainPage : BaseSppPage
	{
		public MainPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);

			PropertyChanged += (sender, args) =>
			{
				// PropertyChanged fires for every page property, so only safe-area updates go on
				// to touch the shared resource.
				if (args.PropertyName != "SafeAreaInsets") return;
				var insets = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(On<iOS>());
				if (Application.Current.Resources["SafeAreaInsets"] is Thickness)
				{
					var existing = (Thickness)Application.Current.Resources["SafeAreaInsets"];
					insets.Left += existing.Left;
					// Top and Bottom keep the larger of the device inset and the stored margin, so
					// a repeated inset change leaves them unchanged instead of growing.
					insets.Top = Math.Max(insets.Top, existing.Top);
					insets.Bottom = Math.Max(insets.Bottom, existing.Bottom);
					insets.Right += existing.Right;
				}
				// Stores the result app-wide so other views can read the merged margin.
				Application.Current.Resources["SafeAreaInsets"] = insets;
			};
		}
	}
}
