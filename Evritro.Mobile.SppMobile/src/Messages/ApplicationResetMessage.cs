/*
 * Sender-only message with no payload, published under its MessageId string.
 */
using Evritro.Mobile.Forms.Core.Messages;

namespace Evritro.Mobile.SppMobile.Messages
{
    public class ApplicationResetMessage : MessageBase
    {
        public ApplicationResetMessage(object sender) : base(sender) { }

        public static string MessageId = "ApplicationResetMessage";
    }
}
