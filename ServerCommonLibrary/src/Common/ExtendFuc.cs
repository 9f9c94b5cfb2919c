/*
 * Adds extension methods for value conversion, membership tests, substring matching, inclusive
 * range checks, JObject lookup and XML text escaping. The conversion overloads pass straight
 * through to AppUtils and Func, so their handling of null or bad input is decided there.
 */
using System;
using System.Linq;
using System.Web;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;


namespace ServerCommonLibrary.Common
{
    public static class ExtendFuc
    {
        /// <summary>
        /// A value read from a row or a text, as a number (0 when it is not one).
        /// </summary>
        public static int ToInt32(this object source) { return AppUtils.ToInt32(source); }
        public static int ToInt32(this object source, int defaultValue) { return AppUtils.ToInt32(source, defaultValue); }
        public static long ToInt64(this object source) { return AppUtils.ToInt64(source); }
        public static double ToDouble(this object source) { return AppUtils.ToDouble(source); }
        public static int StringToInt(this object source) { return Func.StringToInt(source); }

        #region bool类型扩展
        /// <summary>
        /// 将bool类型转换为Int类型
        /// </summary>
        /// <param name="source">转换源</param>
        /// <returns>转换后的值</returns>
        public static int ToInt(this bool source)
        {
            return source ? 1 : 0;
        }
        #endregion

        #region int 类型扩展
        /// <summary>
        /// 判断某个值是否在内容值里
        /// </summary>
        /// <param name="source">需要判断的值</param>
        /// <param name="dest">内容值</param>
        /// <returns>不在里面返回False反之为True</returns>
        public static bool In(this int source, params int[] dest)
        {
            // Membership uses value equality, and an empty dest list gives false.
            return dest.Contains(source);
        }
        #endregion

        #region string 类型扩展
        /// <summary>
        /// 判断某个值是否在内容值里
        /// </summary>
        /// <param name="source">需要判断的值</param>
        /// <param name="dest">内容值</param>
        /// <returns>不在里面返回False反之为Ture</returns>
        public static bool In(this string source, params string[] dest)
        {
            // Uses default string equality, so the match is case-sensitive and a null source
            // matches a null entry.
            return dest.Contains(source);
        }

        /// <summary>
        /// 判断某个值是否在内容值里
        /// </summary>
        /// <param name="source">需要判断的值</param>
        /// <param name="dest">内容值</param>
        /// <returns>不在里面返回False反之为Ture</returns>
        public static bool Like(this string source, params string[] dest)
        {
            // Returns true as soon as any entry occurs as an ordinal, case-sensitive substring of
            // source, and an empty dest returns the initial false. For source abcdef with entries
            // xy and cd, the loop stops at cd.
            bool result = false;
            foreach (var item in dest)
            {
                result = source.Contains(item);
                if (result)
                    return true;
            }
            return result;
        }
        #endregion

        #region 区间判断
        /// <summary>
        /// 判断数字是否在某个区间
        /// </summary>
        /// <param name="source">需要判断的对象</param>
        /// <param name="min">最小值</param>
        /// <param name="max">最大值</param>
        /// <returns>如果在此区间返回True</returns>
        public static bool InRange(this int source, int min, int max)
        {
            // Both bounds are inclusive: InRange(5, 1, 5) is true. When min exceeds max, no value
            // is in range.
            return source >= min && source <= max;
        }
        #endregion

        #region newjson 类型扩展
        /// <summary>
        /// 获取newjson对象的值
        /// </summary>
        public static T GetValue<T>(this JObject jt, string key)
        {
            // A null object or a missing key yields default(T) instead of throwing, and a present
            // key is converted with ToObject<T>.
            if (jt != null)
            {
                if (jt[key] == null)
                    return default(T);
                else
                    return jt[key].ToObject<T>();
            }
            return default(T);
        }
        #endregion

        public static string ToReplaceXmlChar(this string source)
        {
            // The ampersand is replaced first, since replacing it later would turn the & of
            // entities already written into &amp;amp;. For a<b & c the output is a&lt;b &amp; c.
            return source.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&apos;").Replace("\"", "&quot;");
        }
    }
}
