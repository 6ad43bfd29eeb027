/*
 * Code-behind for a content view whose constructor only loads its compiled XAML layout.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Evritro.Mobile.SppMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalBackground : ContentView
    {
        public ModalBackground()
        {
            InitializeComponent();
        }
    }
}
