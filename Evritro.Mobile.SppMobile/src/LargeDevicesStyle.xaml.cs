using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.SppMobile;

[XamlFilePath("LargeDevicesStyle.xaml")]
public partial class LargeDevicesStyle : ResourceDictionary
{
	/// <summary>
	/// Created once on first use of the type; every consumer gets this same dictionary rather
	/// than a fresh copy.
	/// </summary>
	public static LargeDevicesStyle SharedInstance { get; } = new LargeDevicesStyle();

	/// <summary>
	/// Code-behind for a resource dictionary; there is no XAML file, the styles are built in code
	/// by InitializeComponent in LargeDevicesStyle.Styles.cs.
	/// </summary>
	public LargeDevicesStyle()
	{
		// Adds the styles; without it the dictionary stays empty.
		InitializeComponent();
	}
}
