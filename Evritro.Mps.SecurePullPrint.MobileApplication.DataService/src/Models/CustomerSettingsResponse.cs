/*
 * Groups the settings returned to the app for one customer: its id, the secure release options and
 * the theme. The release options mix feature flags with two enums, one choosing the authentication
 * provider and one choosing where jobs may be stored.
 */
using System;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
	public class CustomerSettingsResponse
	{
		public Guid CustomerId { get; set; }

		public CustomerSecureReleaseSettings SecureReleaseSettings { get; set; }

		public ThemeResponse ThemeSettings { get; set; }
	}

	public class CustomerSecureReleaseSettings
	{
		public string Theme { get; set; }

		public bool PureCloudMode { get; set; }

		public AuthenticationProvider AuthenticationProvider { get; set; }

		public JobStorageLocations JobStorageLocations { get; set; }

		public bool MobileSubmissionEnabled { get; set; }

		public bool PinCodeEnabled { get; set; }

		public bool ManualiOSProfileDownloadEnabled { get; set; }
        public bool BillingAccountEnabled { get; set; }
    }

	public enum AuthenticationProvider
	{
		Internal,
		OpenIdCustom
	}

	public enum JobStorageLocations
	{
		CloudAndOnPremise,
		OnPremiseOnly
	}
}
