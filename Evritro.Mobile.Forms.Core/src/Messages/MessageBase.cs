namespace Evritro.Mobile.Forms.Core.Messages
{
    /// <summary>
    /// Base of the messages sent through the messenger service; each message carries the object
    /// that raised it.
    /// </summary>
    public abstract class MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBase"/> class.
        /// </summary>
        /// <param name="sender">The object that raised the message.</param>
        protected MessageBase(object sender)
        {
            Sender = sender;
        }

        /// <summary>
        /// Gets the object that raised the message.
        /// </summary>
        /// <value>The sender.</value>
        public object Sender { get; }
    }
}
