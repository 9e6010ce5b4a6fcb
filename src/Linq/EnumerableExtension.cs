/*
 * Builds a HashSet from any sequence by adding each item in turn; duplicates are dropped without
 * error, with equality decided by the set's default comparer for T.
 */
using System.Collections.Generic;

namespace System.Linq
{
    /// <summary>
    /// 可枚举对象拓展
    /// </summary>
    public static class EnumerableExtension
    {
        #region 方法

        /// <summary>
        /// ToHashSet
        /// </summary>
        /// <param name="enumeration">可枚举对象</param>
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> enumeration)
        {
            var result = new HashSet<T>();

            foreach (var value in enumeration)
            {
                result.Add(value);
            }

            return result;
        }
        #endregion
    }
}
