/*
 * Sender-only message identified by its MessageId string; it carries no data of its own.
 */
using Evritro.Mobile.Forms.Core.Messages;

namespace Evritro.Mobile.SppMobile.Messages
{
    public class RefreshJobsMessage : MessageBase
    {
        public RefreshJobsMessage(object sender) : base(sender) { }

        public static string MessageId = "RefreshJobsMessage";
    }
}
