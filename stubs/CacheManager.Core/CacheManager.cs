// Stand-in for the CacheManager.Core package, which no registry here serves: only the members that
// MiteNia.Common.Cache.CacheManager calls. The cache is real, kept in a System.Runtime.Caching MemoryCache.
using System;
using System.Runtime.Caching;

namespace CacheManager.Core
{
    public enum ExpirationMode
    {
        None,
        Sliding,
        Absolute
    }

    public interface ICacheManager<T>
    {
        T Get(string key);
        bool Exists(string key);
        bool Remove(string key);
        T GetOrAdd(string key, T value);
        T AddOrUpdate(string key, T addValue, Func<T, T> updateValue);
    }

    /// <summary>Settings gathered by CacheFactory.Build's callback.</summary>
    public class ConfigurationBuilderCachePart
    {
        internal string HandleName;
        internal ExpirationMode Mode = ExpirationMode.None;
        internal TimeSpan Timeout;

        public ConfigurationBuilderCachePart WithDictionaryHandle(string handleName)
        {
            HandleName = handleName;
            return this;
        }

        public ConfigurationBuilderCachePart WithExpiration(ExpirationMode mode, TimeSpan timeout)
        {
            Mode = mode;
            Timeout = timeout;
            return this;
        }
    }

    public static class CacheFactory
    {
        public static ICacheManager<T> Build<T>(string cacheName, Action<ConfigurationBuilderCachePart> settings)
        {
            var part = new ConfigurationBuilderCachePart();
            settings?.Invoke(part);
            return new MemoryCacheManager<T>(cacheName + ":" + part.HandleName, part.Mode, part.Timeout);
        }
    }

    internal class MemoryCacheManager<T> : ICacheManager<T>
    {
        private readonly MemoryCache _cache;
        private readonly ExpirationMode _mode;
        private readonly TimeSpan _timeout;
        private readonly object _lock = new object();

        public MemoryCacheManager(string name, ExpirationMode mode, TimeSpan timeout)
        {
            // Entries live in a System.Runtime.Caching MemoryCache, which can evict them under
            // memory pressure before they expire, whereas CacheManager's dictionary handle keeps
            // them until they expire or are removed.
            _cache = new MemoryCache(name);
            _mode = mode;
            _timeout = timeout;
        }

        private CacheItemPolicy Policy()
        {
            var policy = new CacheItemPolicy();
            if (_mode == ExpirationMode.Absolute)
                policy.AbsoluteExpiration = DateTimeOffset.Now.Add(_timeout);
            else if (_mode == ExpirationMode.Sliding)
                policy.SlidingExpiration = _timeout;
            return policy;
        }

        public T Get(string key)
        {
            object value = _cache.Get(key);
            return value is T t ? t : default(T);
        }

        public bool Exists(string key) => _cache.Contains(key);

        public bool Remove(string key) => _cache.Remove(key) != null;

        public T GetOrAdd(string key, T value)
        {
            lock (_lock)
            {
                if (_cache.Contains(key))
                    return Get(key);
                _cache.Set(key, value, Policy());
                return value;
            }
        }

        public T AddOrUpdate(string key, T addValue, Func<T, T> updateValue)
        {
            lock (_lock)
            {
                T value = _cache.Contains(key) ? updateValue(Get(key)) : addValue;
                _cache.Set(key, value, Policy());
                return value;
            }
        }
    }
}
