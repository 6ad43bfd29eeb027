using Xamarin.Forms;

namespace Evritro.Mobile.SppMobile;

public partial class LargeDevicesStyle : ResourceDictionary
{
	/// <summary>
	/// Code-behind for a XAML resource dictionary; the styles live in the paired XAML file.
	/// </summary>
	public LargeDevicesStyle()
	{
		// Loads the XAML-defined styles; without it the dictionary stays empty.
		InitializeComponent();
	}
}
