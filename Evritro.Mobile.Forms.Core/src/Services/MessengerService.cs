using System;
using CommunityToolkit.Mvvm.Messaging;
using Evritro.Mobile.Forms.Core.Interfaces;

namespace Evritro.Mobile.Forms.Core.Services {
    /// <inheritdoc />
    public class MessengerService : IMessengerService {
        /// <summary>
        /// MessagingCenter is internal in MAUI, so messages go through the toolkit's shared weak
        /// messenger: the sender type (or sender and argument types) is the message type and the
        /// message name is the token. Subscribers are held weakly, as MessagingCenter held them.
        /// </summary>
        private static IMessenger Messenger => WeakReferenceMessenger.Default;

        /// <inheritdoc />
        public void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class {
            // A null source delivers the message from any sender of type TSender; a given source
            // limits delivery to that instance.
            // Subscribing again replaces the earlier callback of this subscriber.
            Messenger.Unregister<TSender, string>(subscriber, message);
            Messenger.Register<object, TSender, string>(subscriber, message, (r, sender) => {
                if (source == null || sender == source) callback(sender);
            });
        }
        /// <inheritdoc />
        public void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class {
            Messenger.Unregister<Message<TSender, TArgs>, string>(subscriber, message);
            Messenger.Register<object, Message<TSender, TArgs>, string>(subscriber, message, (r, m) => {
                if (source == null || m.Sender == source) callback(m.Sender, m.Args);
            });
        }

        /// <inheritdoc />
        public void Send<TSender>(TSender sender, string message) where TSender : class {
            // Reaches only subscribers registered without an argument type.
            Messenger.Send(sender, message);
        }

        /// <inheritdoc />
        public void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class {
            Messenger.Send(new Message<TSender, TArgs>(sender, args), message);
        }

        /// <inheritdoc />
        public void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class {
            // The type arguments must match those used to subscribe, or the subscription stays
            // registered.
            Messenger.Unregister<Message<TSender, TArgs>, string>(subscriber, message);
        }

        /// <inheritdoc />
        public void Unsubscribe<TSender>(object subscriber, string message) where TSender : class {
            Messenger.Unregister<TSender, string>(subscriber, message);
        }

        /// <summary>
        /// Carries a sender with its arguments as one message.
        /// </summary>
        private sealed class Message<TSender, TArgs> {
            public Message(TSender sender, TArgs args) {
                Sender = sender;
                Args = args;
            }

            public TSender Sender { get; }

            public TArgs Args { get; }
        }
    }
}
