// Replacement for the parts of Enterprise Library Caching that CacheHelper calls (the library is
// not served by NuGet): an in-memory cache whose items expire at an absolute time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public enum CacheItemPriority
    {
        None,
        Low,
        Normal,
        High,
        NotRemovable,
    }

    public interface ICacheItemRefreshAction
    {
    }

    public interface ICacheItemExpiration
    {
        bool HasExpired();
    }

    public static class CacheFactory
    {
        private static readonly CacheManager DefaultManager = new CacheManager();

        /// <summary>
        /// Always the same in-memory manager, read from no configuration.
        /// </summary>
        public static CacheManager GetCacheManager()
        {
            return DefaultManager;
        }
    }

    public class CacheManager
    {
        private readonly Dictionary<string, KeyValuePair<object, ICacheItemExpiration[]>> _items =
            new Dictionary<string, KeyValuePair<object, ICacheItemExpiration[]>>();

        /// <summary>
        /// The scavenging priority and refresh action are ignored in this stub, so no item is
        /// scavenged and no refresh action runs on expiry, unlike Enterprise Library; an empty key
        /// is also accepted here, where the library throws.
        /// </summary>
        public void Add(string key, object value, CacheItemPriority scavengingPriority,
            ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations)
        {
            lock (_items)
            {
                _items[key] = new KeyValuePair<object, ICacheItemExpiration[]>(value, expirations ?? new ICacheItemExpiration[0]);
            }
        }

        /// <summary>
        /// False for a missing key and for an expired item, which is removed.
        /// </summary>
        public bool Contains(string key)
        {
            lock (_items)
            {
                KeyValuePair<object, ICacheItemExpiration[]> item;
                if (!_items.TryGetValue(key, out item))
                {
                    return false;
                }
                if (item.Value.Any(expiration => expiration.HasExpired()))
                {
                    _items.Remove(key);
                    return false;
                }
                return true;
            }
        }

        public object GetData(string key)
        {
            lock (_items)
            {
                return Contains(key) ? _items[key].Key : null;
            }
        }

        public void Remove(string key)
        {
            lock (_items)
            {
                _items.Remove(key);
            }
        }

        public void Flush()
        {
            lock (_items)
            {
                _items.Clear();
            }
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Caching.Expirations
{
    public class AbsoluteTime : ICacheItemExpiration
    {
        private readonly DateTime _absoluteExpirationTime;

        public AbsoluteTime(DateTime absoluteExpirationTime)
        {
            _absoluteExpirationTime = absoluteExpirationTime;
        }

        public bool HasExpired()
        {
            return DateTime.Now >= _absoluteExpirationTime;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Caching.BackingStoreImplementations
{
    /// <summary>
    /// The items stay in memory only; nothing is written to a backing store.
    /// </summary>
    public class NullBackingStore
    {
    }
}
