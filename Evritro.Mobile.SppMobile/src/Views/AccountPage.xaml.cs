/*
 * Code-behind that passes page events to the AccountViewModel held in BindingContext. A button
 * click runs its close-accounts command. A list selection runs its item-selected command with the
 * chosen UserAccount, unless nothing is selected or the account is restricted.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.SppMobile.Models;
using Evritro.Mobile.SppMobile.ViewModels;

namespace Evritro.Mobile.SppMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [View]
    public partial class AccountPage
    {
        public AccountPage()
        {
            InitializeComponent();
        }

        private void OnButtonClicked(object sender, EventArgs e)
        {
            ((AccountViewModel)BindingContext).CloseAccountsCommand.Execute(null);
        }
        
        private void OnItemSelected(object sender, SelectionChangedEventArgs e)
        {
            // The selection can be empty, for example after it is cleared, so returning here
            // avoids indexing CurrentSelection[0].
            if (e.CurrentSelection.Count == 0)
            { 
                return;
            }
            if (((UserAccount)e.CurrentSelection[0]).Restricted == true)
            {
                return;
            }
            ((AccountViewModel) BindingContext).ItemSelectedCommand.Execute((UserAccount)e.CurrentSelection[0]);  
        }
    }
}
