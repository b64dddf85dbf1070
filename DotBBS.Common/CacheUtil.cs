/*
 * Keeps values in the process-wide MemoryCache.Default with an absolute expiry. A private sentinel
 * object stands in for null so that null can be cached, and Read turns the sentinel back into
 * null. A cached null and a missing key therefore both read as null, and only IsExist tells them
 * apart.
 */
using System;
using System.Linq;
using System.Runtime.Caching;
using System.Text.RegularExpressions;

namespace DotBBS.Common
{
    /// <summary>
    /// 缓存操作类
    /// </summary>
    public class CacheUtil
    {
        private static readonly MemoryCache cache = MemoryCache.Default;

        /// <summary>
        /// 空值在缓存中的替身 (MemoryCache 不能存放 null)
        /// </summary>
        private static readonly object nullValue = new object();

        /// <summary>
        /// 加入缓存, seconds 秒后过期
        /// </summary>
        public static void Insert(string key, object value, double seconds)
        {
            // Expiry is counted from insertion and does not slide: with 600 seconds, the entry is
            // dropped ten minutes later whether or not it was read.
            cache.Set(key, value ?? nullValue, DateTimeOffset.Now.AddSeconds(seconds));
        }

        /// <summary>
        /// 读取缓存, 不存在时返回 null
        /// </summary>
        public static object Read(string key)
        {
            object value = cache.Get(key);
            return value == nullValue ? null : value;
        }

        /// <summary>
        /// 是否存在该缓存
        /// </summary>
        public static bool IsExist(string key)
        {
            return cache.Contains(key);
        }

        /// <summary>
        /// 删除缓存
        /// </summary>
        public static void Remove(string key)
        {
            cache.Remove(key);
        }

        /// <summary>
        /// 删除键名与正则表达式匹配的所有缓存
        /// </summary>
        public static void RemoveByRegexp(string pattern)
        {
            Regex regex = new Regex(pattern);
            // Matching keys are copied into a list first, so entries are removed only after the
            // cache has been enumerated.
            foreach (string key in cache.Select(item => item.Key).Where(k => regex.IsMatch(k)).ToList())
            {
                cache.Remove(key);
            }
        }
    }
}
