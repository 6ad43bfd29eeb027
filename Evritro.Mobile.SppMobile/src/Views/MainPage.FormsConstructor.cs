/*
 * Gives the main page its behavior by wiring view-model commands to page methods once a
 * MainViewModel becomes the binding context. Refresh runs the async account reload, selecting an
 * item opens the account modal, and closing clears it. Other binding-context types get no
 * commands.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Evritro.Mobile.Forms.Core.Attributes;
using Evritro.Mobile.SppMobile.ViewModels;
using Evritro.Mobile.SppMobile.Models;

namespace Evritro.Mobile.SppMobile.Views
{
    [Evritro.Mobile.Forms.Core.Attributes.View()]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : BaseSppPage
    {
        public MainPage()
        {
            InitializeComponent();
            // The handler runs on every binding-context change, so a replacement MainViewModel is
            // wired too.
            BindingContextChanged += (s, e) =>
            {
                if (BindingContext is MainViewModel vm)
                {
                    vm.RefreshAccountCommand = new Command(async () => await RefreshAccountsExecuteAsync());
                    // A parameter that is not an AccountModal becomes null through the as cast,
                    // the same value the close command passes.
                    vm.ItemSelectedCommand = new Command(m => SetAccountModal(m as AccountModal));
                    vm.CloseAccountsCommand = new Command(() => SetAccountModal(null));
                }
            };
        }
    }
}
