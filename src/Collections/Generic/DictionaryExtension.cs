/*
 * Looks up a key and falls back to a default when the key is absent; the one-argument form passes
 * default(V), which is null for reference types and zero for numbers.
 */
using System.Collections.Generic;

namespace System.Collections.Generic
{
    /// <summary>
    /// 字典拓展
    /// </summary>
    public static class DictionaryExtension
    {
        #region 方法

        /// <summary>
        /// 返回指定键的值，否则返回默认值。
        /// </summary>
        /// <param name="dictionary">字典。</param>
        /// <param name="key">键。</param>
        public static V GetValueOrDefault<T, V>(this IDictionary<T, V> dictionary, T key)
        {
            return GetValueOrDefault(dictionary, key, default(V));
        }

        /// <summary>
        /// 返回指定键的值，否则返回指定默认值。
        /// </summary>
        /// <param name="dictionary">字典。</param>
        /// <param name="key">键。</param>
        /// <param name="default">默认值。</param>
        public static V GetValueOrDefault<T, V>(this IDictionary<T, V> dictionary, T key, V @default)
        {
            V value;

            // A single TryGetValue call does the lookup, so a stored value equal to the default
            // comes back as stored and cannot be told apart from a missing key.
            if (dictionary.TryGetValue(key, out value))
            {
                return value;
            }

            return @default;
        }

        #endregion
    }
}
