using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evritro.Mobile.Forms.Core.Interfaces;

namespace Evritro.Mobile.Forms.Core.Services {
    /// <summary>
    /// Key/value settings kept in the platform's secure storage. Listeners hear the key of every
    /// change.
    /// </summary>
    public class SecureStorage : ISecureStorage {
        private readonly Microsoft.Maui.Storage.ISecureStorage _storage;
        private readonly List<Action<string>> _listeners = new List<Action<string>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SecureStorage"/> class on the platform's
        /// secure storage.
        /// </summary>
        public SecureStorage() : this(Microsoft.Maui.Storage.SecureStorage.Default) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecureStorage"/> class.
        /// </summary>
        /// <param name="storage">The secure storage to keep the values in.</param>
        public SecureStorage(Microsoft.Maui.Storage.ISecureStorage storage) {
            _storage = storage;
        }

        /// <inheritdoc />
        public void RemoveProperty(string key) {
            _storage.Remove(key);
            NotifyChange(key);
        }

        /// <summary>
        /// Removes every value; listeners hear an empty key.
        /// </summary>
        public void Delete() {
            _storage.RemoveAll();
            NotifyChange(string.Empty);
        }

        /// <inheritdoc />
        public string GetProperty(string key) {
            return GetPropertyAsync(key).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Gets the value of the key, or <c>null</c> when none is stored.
        /// </summary>
        public Task<string> GetPropertyAsync(string key) {
            return _storage.GetAsync(key);
        }

        /// <inheritdoc />
        public void SetProperty(string key, string value, bool allowEmpty = false) {
            SetPropertyAsync(key, value, allowEmpty).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Stores the value. A null or empty value removes the key unless <paramref name="allowEmpty"/>
        /// is set, in which case an empty value is stored.
        /// </summary>
        public async Task SetPropertyAsync(string key, string value, bool allowEmpty = false) {
            if (string.IsNullOrEmpty(value) && !allowEmpty) {
                RemoveProperty(key);
                return;
            }

            await _storage.SetAsync(key, value ?? string.Empty);
            NotifyChange(key);
        }

        /// <inheritdoc />
        public void OnPropertyChange(Action<string> listener) {
            _listeners.Add(listener);
        }

        private void NotifyChange(string key) {
            foreach (var listener in _listeners.ToArray()) {
                listener(key);
            }
        }
    }
}
