namespace Evritro.Mobile.Forms.Core.Model
{
    /// <summary>
    /// Describes the user's device as it is registered with the mobile data service.
    /// </summary>
    public class UserDeviceInfo
    {
        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        public string Uuid { get; set; }

        /// <summary>
        /// Gets or sets the operating system platform.
        /// </summary>
        public string Platform { get; set; }

        /// <summary>
        /// Gets or sets the device model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the operating system version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the application (package) identifier.
        /// </summary>
        public string ApplicationId { get; set; }

        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the form factor (Desktop, Phone or Tablet).
        /// </summary>
        public string FormFactor { get; set; }

        /// <summary>
        /// Gets or sets the device type (Physical or Virtual).
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the push notification token.
        /// </summary>
        public string Token { get; set; }
    }
}
