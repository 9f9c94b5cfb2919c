/*
 * Reads one field of a basic-data record from the client-side cache XWClientBaseInfoCache. A table
 * name and a key pick the record, and the result is returned as a chosen type. Each typed wrapper
 * calls the generic GetBasicLocalValue with its own default: empty text, 0, false, or today's
 * date. So a missing key or record gives that default rather than an error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using System.Windows.Controls.Primitives;

namespace ClientCommonLibrary.Common
{
    /// <summary>
    /// 本地任务窗体或组件相关工具类
    /// </summary>
    public static class LocalBaseInfo
    {
        #region 根据给定的参数从本地缓存里查找特定字符串数据
        /// <summary>
        /// 根据给定的参数从本地缓存里查找特定字符串数据
        /// </summary>
        /// <param name="typeName">对应的本地缓存里的表名</param>
        /// <param name="field">查找的字段名</param>
        /// <param name="typeid">对应的本地缓存里的键名</param>
        /// <returns></returns>
        public static string GetBasicLocalValueByString(string typeName, string field, string typeid)
        {
            // The default is string.Empty, so callers cannot tell a missing record from an empty
            // field.
            return GetBasicLocalValue<string>(typeName, field, typeid, string.Empty);
        }
        #endregion

        #region 根据给定的参数从本地缓存里查找特定整数数据
        /// <summary>
        /// 根据给定的参数从本地缓存里查找特定整数数据
        /// </summary>
        /// <param name="typeName">对应的本地缓存里的表名</param>
        /// <param name="field">查找的字段名</param>
        /// <param name="typeid">对应的本地缓存里的键名</param>
        /// <returns></returns>
        public static int GetBasicLocalValueByInteger(string typeName, string field, string typeid)
        {
            return GetBasicLocalValue<int>(typeName, field, typeid, 0);
        }
        #endregion

        #region 根据给定的参数从本地缓存里查找特定布尔值型数据
        /// <summary>
        /// 根据给定的参数从本地缓存里查找特定布尔值型数据
        /// </summary>
        /// <param name="typeName">对应的本地缓存里的表名</param>
        /// <param name="field">查找的字段名</param>
        /// <param name="typeid">对应的本地缓存里的键名</param>
        /// <returns></returns>
        public static bool GetBasicLocalValueByBool(string typeName, string field, string typeid)
        {
            return GetBasicLocalValue<bool>(typeName, field, typeid, false);
        }
        #endregion

        #region 根据给定的参数从本地缓存里查找特定浮点数据
        /// <summary>
        /// 根据给定的参数从本地缓存里查找特定浮点数据
        /// </summary>
        /// <param name="typeName">对应的本地缓存里的表名</param>
        /// <param name="field">查找的字段名</param>
        /// <param name="typeid">对应的本地缓存里的键名</param>
        /// <returns></returns>
        public static decimal GetBasicLocalValueByFloat(string typeName, string field, string typeid)
        {
            // Despite the name, the value is read and returned as decimal.
            return GetBasicLocalValue<decimal>(typeName, field, typeid, 0);
        }
        #endregion

        #region 根据给定的参数从本地缓存里查找特定双精度数据
        /// <summary>
        /// 根据给定的参数从本地缓存里查找特定双精度数据
        /// </summary>
        /// <param name="typeName">对应的本地缓存里的表名</param>
        /// <param name="field">查找的字段名</param>
        /// <param name="typeid">对应的本地缓存里的键名</param>
        /// <returns></returns>
        public static double GetBasicLocalValueByDouble(string typeName, string field, string typeid)
        {
            return GetBasicLocalValue<double>(typeName, field, typeid, 0);
        }
        #endregion

        #region 根据给定的参数从本地缓存里查找特定日期型数据
        /// <summary>
        /// 根据给定的参数从本地缓存里查找特定日期型数据
        /// </summary>
        /// <param name="typeName">对应的本地缓存里的表名</param>
        /// <param name="field">查找的字段名</param>
        /// <param name="typeid">对应的本地缓存里的键名</param>
        /// <returns></returns>
        public static DateTime GetBasicLocalValueByDate(string typeName, string field, string typeid)
        {
            // The default is today's date, and .Date also strips any time part from a cached
            // value, so the result is always midnight of some day.
            return GetBasicLocalValue<DateTime>(typeName, field, typeid, DateTime.Now.Date).Date;
        }
        #endregion

        #region 根据给定的参数从本地缓存里查找特定数据
        /// <summary>
        /// 根据给定的参数从本地缓存里查找特定数据
        /// </summary>
        /// <typeparam name="T">需要返回的数据类型</typeparam>
        /// <param name="typeName">对应的本地缓存里的表名</param>
        /// <param name="field">查找的字段名</param>
        /// <param name="typeid">对应的本地缓存里的键名</param>
        /// <param name="defaultValue">默认返回值</param>
        /// <returns></returns>
        public static T GetBasicLocalValue<T>(string typeName, string field, string typeid, T defaultValue)
        {
            // Only the empty string is caught here. A null typeid is not, and it goes on to the
            // cache lookup.
            if (typeid == "")
                return defaultValue;

            // typeName is lower-cased before the lookup, so callers may pass any letter case. The
            // returned record must contain typeid as a key; otherwise defaultValue is returned, as
            // it also is for a null or empty record.
            IHashObject record = XWClientBaseInfoCache.GetRecord(typeName.ToLower(), field, new string[] { typeid });
            if (record != null && record.Count > 0 && record.ContainsKey(typeid))
                return record.GetValue<T>(typeid, defaultValue);
 
            return defaultValue;
        }
        #endregion
    }
}
