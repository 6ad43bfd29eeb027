/*
 * Carries a scanned registration code string from the sender to subscribers matched by MessageId.
 * The code is stored as given, without parsing.
 */
using Evritro.Mobile.Forms.Core.Messages;

namespace Evritro.Mobile.SppMobile.Messages
{
    public class RegistrationScannedMessage : MessageBase
    {
        public string RegistrationCode { get; set; }

        public RegistrationScannedMessage(object sender, string registrationCode) : base(sender)
        {
            RegistrationCode = registrationCode;
        }

        public static string MessageId = "RegistrationScannedMessage";
    }
}
