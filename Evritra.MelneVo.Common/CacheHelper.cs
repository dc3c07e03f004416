/*
 * Keeps one cache manager for the whole process, created once by the static constructor, behind
 * static helpers. Add stores an item for twenty minutes from the call, with normal scavenging
 * priority and no refresh action. GetData and Remove check Contains first, so a missing key
 * returns the default value or does nothing. Flush empties the whole cache.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;
using Microsoft.Practices.EnterpriseLibrary.Caching.BackingStoreImplementations;

namespace Evritra.MelneVo.Common
{
    public class CacheHelper
    {
        private const int EXPIRE_TIME_MINUTES = 20;
        private static CacheManager cacheManager;

        private CacheHelper() { }

        static CacheHelper()
        {
            // Gets the default cache manager named in configuration; a configuration error here
            // shows up as a TypeInitializationException on the first use of any member.
            cacheManager = CacheFactory.GetCacheManager();
        }

        public static void Add(string key, object value)
        {
            //设置过期时间
            Add(key, value, CacheItemPriority.Normal, null,
                new AbsoluteTime(System.DateTime.Now.AddMinutes(EXPIRE_TIME_MINUTES)));
        }

        private static void Add(string key, object value, CacheItemPriority scavengingPriority, 
            ICacheItemRefreshAction refreshAction,
            params ICacheItemExpiration[] expirations)
        {
            //保存数据至缓存
            cacheManager.Add(key, value, scavengingPriority, refreshAction, expirations);
        }

        public static void Flush()
        {
            //刷新缓存
            cacheManager.Flush();
        }

        /// <summary>
        /// 读取缓存数据
        /// </summary>
        /// <typeparam name="T">保存进缓存中的数据模型类型</typeparam>
        /// <param name="key">保存缓存时的key值</param>
        /// <returns>数据模型</returns>
        public static T GetData<T>(string key)
        {
            // For a missing key a value type comes back as its default, for example 0 for int, so
            // a missing key and a stored 0 look the same.
            T obj = default(T);
            if (cacheManager.Contains(key) == true)
            {
                // The cast throws InvalidCastException when the stored object is not a T.
                obj = (T)cacheManager.GetData(key);
            }
            return obj;
        }

        public static void Remove(string key)
        {
            if (cacheManager.Contains(key) == true)
            {
                cacheManager.Remove(key);
            }
        }


    }
}
