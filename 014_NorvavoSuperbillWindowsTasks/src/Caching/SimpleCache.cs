/*
 * Keeps values in memory under a lock, each with an optional absolute expiry. Add overwrites any
 * existing entry for the key. TryGetValue returns a value only while it is unexpired and removes
 * an expired entry when it is read, so stale entries remain until someone looks them up.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Norvavo.Superbill.Windows.Tasks.Caching
{
    public class CacheObject<T>
    {
        internal T Data;
        /// <summary>
        /// DateTime.MaxValue means the entry never expires, since DateTime.Now can never exceed it.
        /// </summary>
        internal DateTime Expiration = DateTime.MaxValue;
        
        public CacheObject(T data)
        {
            Data = data;
        }

        public CacheObject(T data, DateTime expiration)
        {
            Data = data;
            Expiration = expiration;
        }
    }

    public class SimpleCache<TKey, TValue>
    {
        private IDictionary<TKey, CacheObject<TValue>> _cache = new Dictionary<TKey, CacheObject<TValue>>();

        public void Add(TKey key, TValue value)
        {
            Add(key, value, DateTime.MaxValue);
        }

        public void Add(TKey key, TValue value, DateTime expiration)
        {
            CacheObject<TValue> cacheObject;
            // Dictionary is not safe for concurrent use, so every read and write locks on it.
            lock (_cache)
            {
                cacheObject = new CacheObject<TValue>(value, expiration);
                _cache[key] = cacheObject;
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            CacheObject<TValue> cacheObject;
            lock (_cache)
            {
                if (_cache.TryGetValue(key, out cacheObject))
                {
                    // Expiry is checked against local time, and an entry whose expiration equals
                    // now counts as expired. For example, with an expiration of 10:00 and a read
                    // at 10:00, the entry is removed and false is returned.
                    if (cacheObject.Expiration > DateTime.Now)
                    {
                        value = cacheObject.Data;
                        return true;
                    }


                    _cache.Remove(key);
                }
            }

            value = default(TValue);
            return false;
        }
    }
}
