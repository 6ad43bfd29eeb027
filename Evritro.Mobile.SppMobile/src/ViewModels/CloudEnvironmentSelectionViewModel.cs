/*
 * Narrows an UnregisteredViewModel's cloud environment list for a selection screen and forwards
 * the chosen environment and tenant straight to that view model, so edits made here land in its
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evritro.Mobile.ServiceProxy.Interfaces;


namespace Evritro.Mobile.SppMobile.ViewModels
{
    public class CloudEnvironmentSelectionViewModel
    {
        readonly UnregisteredViewModel _viewModel;

        /// <summary>
        /// When the flag is true the parent's whole collection is exposed unchanged; otherwise a
        /// read-only copy holding only public environments is taken once here.
        /// </summary>
        public CloudEnvironmentSelectionViewModel(UnregisteredViewModel viewModel, bool showNonPublicCloudEnvironmentsOnly)
        {
            _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            ShowNonPublicCloudEnvironmentsOnly = showNonPublicCloudEnvironmentsOnly;
            CloudEnvironments = showNonPublicCloudEnvironmentsOnly
                ? viewModel.CloudEnvironments
                : viewModel.CloudEnvironments.Where(e => e.IsPublic).ToList().AsReadOnly();
        }

        public bool ShowNonPublicCloudEnvironmentsOnly { get; }
        public IReadOnlyCollection<ICloudEnvironment> CloudEnvironments { get; }

        public ICloudEnvironment SelectedCloudEnvironment
        {
            get => _viewModel.SelectedCloudEnvironment;
            set => _viewModel.SelectedCloudEnvironment = value;
        }

        public string Tenant
        {
            get => _viewModel.Tenant;
            set => _viewModel.Tenant = value;
        }
    }
}
