/*
 * Code-behind for the rejected job page: the constructor loads the compiled XAML layout, then
 * hides the navigation bar for this page.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.Forms.Core.Interfaces;
using Evritro.Mobile.SppMobile.ViewModels;

namespace Evritro.Mobile.SppMobile.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
[View]
public partial class RejectedJobPage : BaseSppPage
{
    public RejectedJobPage()
    {       
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
    }
}
