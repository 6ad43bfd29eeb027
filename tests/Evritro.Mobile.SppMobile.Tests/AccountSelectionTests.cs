/*
 * Checks that picking another billing account, when the change does not go through, leaves the
 * confirmed account active on both the main screen's account view model and the job list view
 * model. It also checks that the picker closes and an error is shown. Both view models share
 * AccountViewModel's selection members, so one set of steps drives both.
 */
using System;
using System.Collections.Generic;
using Evritro.Mobile.Forms.Core.Services;
using Evritro.Mobile.ServiceProxy.Interfaces;
using Evritro.Mobile.SppMobile.Models;
using Evritro.Mobile.SppMobile.ViewModels;
using Microsoft.Extensions.Logging.Abstractions;

namespace Evritro.Mobile.SppMobile.Tests
{
    /// <summary>
    /// Picking another billing account when the server does not take the change.
    /// </summary>
    public class AccountSelectionTests
    {
        /// <summary>
        /// Assert.Same compares references, so the expected active account must be this exact
        /// instance.
        /// </summary>
        private readonly UserAccount _personal = new UserAccount { Id = Guid.NewGuid(), AccountCode = "P" };
        private readonly UserAccount _marketing = new UserAccount { Id = Guid.NewGuid(), AccountCode = "M" };

        [Fact]
        public void AFailedChangeKeepsTheConfirmedAccountOnTheMainAndTheJobListScreens()
        {
            var main = new MainScreenAccounts(new FakeMobileDataService());
            var list = new JobListViewModel(new KeyLocalizer(), null, new MessengerService(), new FakeDialogService(), null,
                NullLogger<JobListViewModel>.Instance, new FakeMobileDataService(), new FakeServerSettings(), null);

            foreach (var viewModel in new AccountViewModel[] { main, list })
            {
                viewModel.AccountModalValue = new AccountModal { Accounts = new List<UserAccount> { _personal, _marketing } };
                viewModel.ActiveAccount = _personal;
                viewModel.ShowAccountModal = true;

                // Asks to switch to the second account; the assertions expect the selection to
                // stay on the first.
                viewModel.ItemSelectedCommand.Execute(_marketing);

                Assert.Same(_personal, viewModel.ActiveAccount);
                Assert.False(viewModel.ShowAccountModal);
            }

            // Each view model reports its own error text and clears its own busy flag, so each is
            // checked separately.
            Assert.Equal("Main_GeneralError", main.AccountError);
            Assert.False(main.IsProcessing);
            Assert.Equal("Get Account Error", list.AccountError);
            Assert.False(list.IsBusy);
        }

        /// <summary>
        /// The accounts part of the main screen (MainViewModel keeps AccountViewModel's selection).
        /// </summary>
        private class MainScreenAccounts : AccountViewModel
        {
            public MainScreenAccounts(IMobileDataService data) : base(new FakeServerSettings(), data, new KeyLocalizer())
            {
            }
        }
    }
}
