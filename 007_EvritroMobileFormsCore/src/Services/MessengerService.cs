using System;
using Evritro.Mobile.Forms.Core.Interfaces;
using Xamarin.Forms;

namespace Evritro.Mobile.Forms.Core.Services {
    /// <inheritdoc />
    public class MessengerService : IMessengerService {
        /// <inheritdoc />
        public void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class {
            // A null source delivers the message from any sender of type TSender; a given source
            // limits delivery to that instance.
            MessagingCenter.Subscribe(subscriber, message, callback, source);
        }
        /// <inheritdoc />
        public void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class {
            MessagingCenter.Subscribe(subscriber, message, callback, source);
        }

        /// <inheritdoc />
        public void Send<TSender>(TSender sender, string message) where TSender : class {
            // Reaches only subscribers registered without an argument type.
            MessagingCenter.Send(sender, message);
        }

        /// <inheritdoc />
        public void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class {
            MessagingCenter.Send(sender, message, args);
        }

        /// <inheritdoc />
        public void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class {
            // The type arguments must match those used to subscribe, or the subscription stays
            // registered.
            MessagingCenter.Unsubscribe<TSender, TArgs>(subscriber, message);
        }

        /// <inheritdoc />
        public void Unsubscribe<TSender>(object subscriber, string message) where TSender : class {
            MessagingCenter.Unsubscribe<TSender>(subscriber, message);
        }
    }
}
