/*
 * Carries a new ApplicationState together with its sender. Its MessageId string differs from the
 * class name.
 */
using Evritro.Mobile.Forms.Core.Messages;

namespace Evritro.Mobile.SppMobile.Messages
{
    public class ApplicationStateChangedMessage : MessageBase
    {
        public ApplicationState State { get; set; }

       public ApplicationStateChangedMessage(object sender, ApplicationState state) : base(sender) { State = state; }

        public static string MessageId = "ApplicationStateChanged";
    }
}
