/*
 * Two-level in-memory cache. Each category is one entry of a CacheManager.Core store, and that
 * entry holds a dictionary of items. Before any lookup, category and key are upper-cased and the
 * key is prefixed with its category, so callers may use any casing. Get and GetAsync read an item;
 * on a miss they run the supplied delegate and store its result through AddOrUpdateFromCache, and
 * a stored value equal to default(T) counts as a miss. Items live inside their category's entry,
 * so they expire with it under the store's absolute expiration.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CacheManager.Core;

namespace MiteNia.Common.Cache
{
    public class CacheManager
    {
        /// <summary>
        /// Built on first CacheStore access, with a dictionary handle and an absolute expiration of
        /// Constant.NbrMinuteExpirationCache minutes.
        /// </summary>
        private static ICacheManager<Dictionary<string, object>> _cacheStore;
        /// <summary>
        /// Guards reads and writes of the item dictionaries, which are shared by every caller that
        /// gets the same category.
        /// </summary>
        private static readonly object _itemLock = new object();
        public static ICacheManager<Dictionary<string, object>> CacheStore
        {
            get
            {
                if (_cacheStore == null)
                {
                    _cacheStore = CacheFactory.Build<Dictionary<string, object>>(
                        "getStartedCache",
                        p => p.WithDictionaryHandle("Init")
                            .WithExpiration(ExpirationMode.Absolute, TimeSpan.FromMinutes(Constant.NbrMinuteExpirationCache)));
                }
                return _cacheStore;
            }
        }
        /// <summary>
        /// Expects names already normalised by the caller. Returns default(T) when the category or
        /// key is absent or when the stored item is not a T. For example, an int stored under a key
        /// and read as string gives null.
        /// </summary>
        private static T GetFromCache<T>(String category, String itemKey)
        {
            var cacheContent = CacheStore.Get(category);
            lock (_itemLock)
            {
                if (cacheContent != null && cacheContent.ContainsKey(itemKey))
                {
                    var itemContent = cacheContent[itemKey];
                    if (itemContent is T)
                    {
                        return (T)cacheContent[itemKey];
                    }
                }
            }
            return default(T);
        }

        public static Boolean RemoveFromCache(String category, String itemKey)
        {
            // Normalises the same way the writers do, so "users"/"42" removes the item stored as
            // USERS42 in category USERS.
            ToUpperInvariants(ref category, ref itemKey);
            var cacheContent = CacheStore.Get(category);
            lock (_itemLock)
            {
                if (cacheContent != null && cacheContent.ContainsKey(itemKey))
                {
                    cacheContent.Remove(itemKey);
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// Only upper-cases the category, with no key prefixing, and removes every item under it at
        /// once.
        /// </summary>
        public static Boolean RemoveCategory(String category)
        {
            category = category.ToUpperInvariant();
            if (CacheStore.Exists(category))
            {
                CacheStore.Remove(category);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// GetOrAdd returns the existing dictionary or stores a new empty one. The item is set
        /// under the lock, then the dictionary is written back with AddOrUpdate so the category
        /// entry holds the updated content.
        /// </summary>
        public static void AddOrUpdateFromCache(String category, String key, Object objectToPutInCache)
        {
            ToUpperInvariants(ref category, ref key);
            var categoryCacheContent = CacheStore.GetOrAdd(category, new Dictionary<String, Object>());
            lock (_itemLock)
            {
                if (categoryCacheContent.ContainsKey(key))
                {
                    categoryCacheContent[key] = objectToPutInCache;
                }
                else
                {
                    categoryCacheContent.Add(key, objectToPutInCache);
                }
            }
            CacheStore.AddOrUpdate(category, categoryCacheContent, (v) => categoryCacheContent);
        }

        /// <summary>
        /// Overloads without arguments pass a null args array, so the delegate is invoked with no
        /// parameters.
        /// </summary>
        public static T Get<T>(String category, String key, Func<T> compute)
        {
            return Get<T>(category, key, compute, null);
        }

        public static async Task<T> GetAsync<T>(String category, String key, Func<Task<T>> compute)
        {
            return await GetAsync<T>(category, key, compute, null);
        }

        /// <summary>
        /// Cache-aside read. A cached value equal to default(T) (null, 0, false) is treated as
        /// missing, so such results are recomputed on every call. The delegate runs through
        /// DynamicInvoke with args, and its result is cast to T and cached.
        /// </summary>
        public static T Get<T>(String category, String key, Delegate compute, params Object[] args)
        {
            ToUpperInvariants(ref category, ref key);
            var cacheContentItem = GetFromCache<T>(category, key);
            if (EqualityComparer<T>.Default.Equals(cacheContentItem, default(T)))
            {
                cacheContentItem = (T)compute.DynamicInvoke(args);
                AddOrUpdateFromCache(category, key, cacheContentItem);
            }
            return cacheContentItem;
        }

        /// <summary>
        /// Async form. The delegate is expected to return a Task&lt;T&gt;, which is awaited, and
        /// its result is cached as in Get.
        /// </summary>
        public static async Task<T> GetAsync<T>(String category, String key, Func<Task> compute, params Object[] args)
        {
            ToUpperInvariants(ref category, ref key);
            var cacheContentItem = GetFromCache<T>(category, key);
            if (EqualityComparer<T>.Default.Equals(cacheContentItem, default(T)))
            {
                cacheContentItem = await(compute.DynamicInvoke(args) as Task<T>);
                AddOrUpdateFromCache(category, key, cacheContentItem);
            }
            return cacheContentItem;
        }

        /// <summary>
        /// Upper-cases both names, with null becoming empty, and prefixes the key with the category
        /// unless it already starts with it, ignoring case. "users"/"42" gives USERS/USERS42, while
        /// "users"/"usersAll" gives USERS/USERSALL. With an empty category every key starts with it
        /// and stays as it is.
        /// </summary>
        private static void ToUpperInvariants(ref string category, ref string key)
        {
            category = String.IsNullOrEmpty(category) ? String.Empty : category.ToUpperInvariant();
            key = String.IsNullOrEmpty(key) ? String.Empty : key.ToUpperInvariant();
            key = key.StartsWith(category, StringComparison.OrdinalIgnoreCase) ? key : category + key;
        }
    }
}
