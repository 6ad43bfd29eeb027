/*
 * MAUI resource dictionary whose constructor loads the resources declared in its paired XAML.
 */
using Microsoft.Maui.Controls;

namespace Evritro.Mobile.SppMobile;

public partial class CommonStyle : ResourceDictionary
{
	public CommonStyle()
	{
		InitializeComponent();
	}
}
