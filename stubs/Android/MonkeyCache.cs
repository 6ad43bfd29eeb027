// Stands in for MonkeyCache / MonkeyCache.FileStore (not served here): a small key/value cache with
// expiry, one JSON file per key under <local app data>/<ApplicationId>/MonkeyCacheFS.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace MonkeyCache
{
    public interface IBarrel
    {
        bool Exists(string key);

        /// <summary>
        /// True when the key has passed its expiry, or is not stored.
        /// </summary>
        bool IsExpired(string key);

        /// <summary>
        /// The stored value, or default when the key is not stored.
        /// </summary>
        T Get<T>(string key);

        void Add<T>(string key, T data, TimeSpan expireIn);

        void EmptyAll();
    }
}

namespace MonkeyCache.FileStore
{
    public class Barrel : IBarrel
    {
        private static Barrel _current;
        private readonly string _cacheDirectory;
        private readonly object _lock = new object();

        private Barrel(string cacheDirectory)
        {
            _cacheDirectory = cacheDirectory;
        }

        /// <summary>
        /// Names the app's cache folder; must be set before Current is first used.
        /// </summary>
        public static string ApplicationId { get; set; }

        public static IBarrel Current
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ApplicationId))
                {
                    throw new ArgumentException("ApplicationId is not set.");
                }

                return _current ??= new Barrel(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationId, "MonkeyCacheFS"));
            }
        }

        public bool Exists(string key)
        {
            lock (_lock)
            {
                return File.Exists(PathOf(key));
            }
        }

        public bool IsExpired(string key)
        {
            var entry = Read(key);
            return entry == null || entry.ExpirationDate < DateTime.UtcNow;
        }

        public T Get<T>(string key)
        {
            var entry = Read(key);
            return entry == null ? default : JsonSerializer.Deserialize<T>(entry.Contents);
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var entry = new Entry
            {
                Id = key,
                ExpirationDate = DateTime.UtcNow.Add(expireIn),
                Contents = JsonSerializer.Serialize(data),
            };

            lock (_lock)
            {
                Directory.CreateDirectory(_cacheDirectory);
                File.WriteAllText(PathOf(key), JsonSerializer.Serialize(entry));
            }
        }

        public void EmptyAll()
        {
            lock (_lock)
            {
                if (Directory.Exists(_cacheDirectory))
                {
                    foreach (var file in Directory.GetFiles(_cacheDirectory))
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        private Entry Read(string key)
        {
            lock (_lock)
            {
                var path = PathOf(key);
                return File.Exists(path) ? JsonSerializer.Deserialize<Entry>(File.ReadAllText(path)) : null;
            }
        }

        private string PathOf(string key)
        {
            return Path.Combine(_cacheDirectory, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))));
        }

        private sealed class Entry
        {
            public string Id { get; set; }
            public DateTime ExpirationDate { get; set; }
            public string Contents { get; set; }
        }
    }
}
