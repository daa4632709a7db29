/*
 * Holds a string membership helper and a process-wide concurrent cache keyed by string, which here
 * is only queried and cleared entry by entry.
 */
using System.Collections.Concurrent;
using System.Linq;

namespace LANVAFEN.Service.Common.Extend
{
    public static class ExtendMethod
    {
        public static bool In(this string value, params string[] values) => values.Contains(value);
    }

    /// <summary>
    /// 取消任务缓存，按点位名称保存
    /// </summary>
    public static class CancelCache
    {
        private static readonly ConcurrentDictionary<string, object> Cache = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// Only Contains tolerates a null key; Get and Remove pass it to the dictionary, which
        /// throws.
        /// </summary>
        public static bool Contains(string key) => key != null && Cache.ContainsKey(key);

        public static object Get(string key) => Cache.TryGetValue(key, out var value) ? value : null;

        public static bool Remove(string key) => Cache.TryRemove(key, out _);
    }
}
