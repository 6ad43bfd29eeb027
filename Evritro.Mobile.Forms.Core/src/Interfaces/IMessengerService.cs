using System;

namespace Evritro.Mobile.Forms.Core.Interfaces
{
    /// <summary>
    /// Publish and subscribe messaging between view models and the application, keyed by the
    /// sender type, the message name and, where given, the argument type.
    /// </summary>
    public interface IMessengerService
    {
        /// <summary>
        /// Subscribes to a message without arguments.
        /// </summary>
        /// <typeparam name="TSender">The type of the sender.</typeparam>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="message">The message name.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="source">The sender to listen to; <c>null</c> for any sender.</param>
        void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class;

        /// <summary>
        /// Subscribes to a message with arguments.
        /// </summary>
        /// <typeparam name="TSender">The type of the sender.</typeparam>
        /// <typeparam name="TArgs">The type of the arguments.</typeparam>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="message">The message name.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="source">The sender to listen to; <c>null</c> for any sender.</param>
        void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class;

        /// <summary>
        /// Sends a message without arguments.
        /// </summary>
        /// <typeparam name="TSender">The type of the sender.</typeparam>
        /// <param name="sender">The sender.</param>
        /// <param name="message">The message name.</param>
        void Send<TSender>(TSender sender, string message) where TSender : class;

        /// <summary>
        /// Sends a message with arguments.
        /// </summary>
        /// <typeparam name="TSender">The type of the sender.</typeparam>
        /// <typeparam name="TArgs">The type of the arguments.</typeparam>
        /// <param name="sender">The sender.</param>
        /// <param name="message">The message name.</param>
        /// <param name="args">The arguments.</param>
        void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;

        /// <summary>
        /// Unsubscribes from a message with arguments.
        /// </summary>
        /// <typeparam name="TSender">The type of the sender.</typeparam>
        /// <typeparam name="TArgs">The type of the arguments.</typeparam>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="message">The message name.</param>
        void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class;

        /// <summary>
        /// Unsubscribes from a message without arguments.
        /// </summary>
        /// <typeparam name="TSender">The type of the sender.</typeparam>
        /// <param name="subscriber">The subscriber.</param>
        /// <param name="message">The message name.</param>
        void Unsubscribe<TSender>(object subscriber, string message) where TSender : class;
    }
}
