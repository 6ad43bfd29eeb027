/*
 * Describes a theme by name and version, with separate common and mobile key-value maps and an
 * ETag string.
 */
using System.Collections.Generic;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
	public class ThemeResponse
	{
		public string Version { get; set; }

		public string Name { get; set; }

		public Dictionary<string, string> Common { get; set; }

		public Dictionary<string, string> Mobile { get; set; }

		public string ETag { get; set; }
	}
}
