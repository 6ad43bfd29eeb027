/*
 * Checks that MessengerService delivers a message sent under a key to an object subscribed for
 * that message type and key, and that Unsubscribe with the same type and key stops further
 * delivery.
 */
using Evritro.Mobile.Forms.Core.Services;
using Evritro.Mobile.Forms.Core.Tests.ViewModels;

namespace Evritro.Mobile.Forms.Core.Tests
{
    public class MessengerServiceTests
    {
        [Fact]
        public void Send_ReachesTheSubscriberUntilItUnsubscribes()
        {
            var messenger = new MessengerService();
            var subscriber = new object();
            var received = 0;
            messenger.Subscribe<PingMessage>(subscriber, "Ping", message => received++);

            messenger.Send(new PingMessage(this), "Ping");
            messenger.Unsubscribe<PingMessage>(subscriber, "Ping");
            messenger.Send(new PingMessage(this), "Ping");

            // Only the first Send counts; the second, after Unsubscribe, leaves the count at 1.
            Assert.Equal(1, received);
        }
    }
}
