/*
 * Keeps the registry of number types and their display settings, with one shared table and one
 * table per account. The account comes from a session value, whose hash is the key into
 * profileNumberTypes; every method that reads the session needs a current HTTP request with a
 * session. Types are registered into the shared table. Their stored settings are loaded lazily: an
 * entry whose HaveLoad is false is filled from the store provider on first use through NumberTypes
 * or FindInfo. The load writes to the account's table when the session has an account key, and to
 * the shared entry otherwise. InvalidateNumberTypeInfo clears HaveLoad to force another load.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using System.Web;
using Galbenia.Common;

using Galbenia.Web.Script;

namespace Galbenia.XiWa.Script
{
    public static class XWNumberConfig
    {
        /// <summary>
        /// 所有数值类型。
        /// 系统初始化时，所有的数值类型都按初始定义来初始化，后续会加载数据库中的类型定义的设置。
        /// </summary>
        private static XWNumberTypes numberTypes = new XWNumberTypes();

        /// <summary>
        /// 各个帐套自己的所有数值类型
        /// </summary>
        private static IDictionary<string, XWNumberTypes> profileNumberTypes = new Dictionary<string, XWNumberTypes>();

        /// <summary>
        /// 所有数值类型。
        /// </summary>
        public static XWNumberTypes NumberTypes
        {
            get
            {
                // Starts from the shared table, and switches to the account's table only when the
                // session has an account key and that account already has a table.
                XWNumberTypes numberTypes = XWNumberConfig.numberTypes;
                object profileKeyValue = HttpContext.Current.Session[XWSettings.ProfileKeySessionVarName];
                if (profileKeyValue != null)
                {
                    string profileDataNumberId = StringUtils.GetHashCode(profileKeyValue.ToString());
                    if (profileNumberTypes.ContainsKey(profileDataNumberId))
                    {
                        numberTypes = profileNumberTypes[profileDataNumberId];
                    }
                }

                // Each unloaded entry is loaded before return. The load writes to the account's
                // table whenever the session has an account key, so entries returned from the
                // shared table are updated in place only when there is no account key.
                foreach (KeyValuePair<string, XWNumberTypeInfo> kvp in numberTypes)
                {
                    if (!kvp.Value.HaveLoad)
                    {
                        // 如果该字段类型信息没有加载，则将其加载。
                        LoadNumberTypeInfo(kvp.Key);
                    }
                }
                return numberTypes;
            }
            set
            {
                // The setter replaces only the shared table; account tables stay as they are.
                XWNumberConfig.numberTypes = value;
            }
        }
        /// <summary>
        /// 设置某数值类型的信息失效。
        /// </summary>
        /// <param name="typeName">类型名称</param>
        public static void InvalidateNumberTypeInfo(string typeName)
        {
            // The existence check goes through NumberTypes, so it is made against the current
            // account's table and can itself trigger loads. An unregistered name throws.
            if (!XWNumberConfig.NumberTypes.ContainsKey(typeName))
                throw new InvalidOperationException(string.Format("数值类型【{0}】未注册", typeName));

            string id = typeName;
            object profileKeyValue = HttpContext.Current.Session[XWSettings.ProfileKeySessionVarName];
            // With an account key, only that account's entry is marked, and only if the account
            // has a table containing the type; the shared entry is untouched. Without an account
            // key, the shared entry is marked.
            if (profileKeyValue != null)
            {
                string profileDataNumberId = StringUtils.GetHashCode(profileKeyValue.ToString());
                if (profileNumberTypes.ContainsKey(profileDataNumberId))
                {
                    if (profileNumberTypes[profileDataNumberId].ContainsKey(typeName))
                        profileNumberTypes[profileDataNumberId][typeName].HaveLoad = false;
                }
            }
            else
                numberTypes[id].HaveLoad = false;
        }

        /// <summary>
        /// 从数据库中加载数值类型的信息。
        /// </summary>
        /// <param name="typeName">类型名称</param>
        private static void LoadNumberTypeInfo(string typeName)
        {
            // With no store registered, nothing is loaded and HaveLoad stays false. The
            // registration defaults remain in use, and the load is attempted again on each later
            // use.
            if (storeProvider == null) return;
            XWNumberTypeStoreInfo typeInfo = storeProvider.LoadInfo(typeName);
            // A registered type with no stored setting is an error here, not a fallback to the
            // registration defaults.
            if (typeInfo == null)
            {
                throw new InvalidOperationException(string.Format("没有数值类型为【{0}】的用户设置。",typeName));
            }
            object profileKeyValue = HttpContext.Current.Session[XWSettings.ProfileKeySessionVarName];

            string id = typeName;
            if (profileKeyValue != null)
            {
                string profileDataNumberId = StringUtils.GetHashCode(profileKeyValue.ToString());
                if (!profileNumberTypes.ContainsKey(profileDataNumberId))
                    profileNumberTypes.Add(profileDataNumberId, new XWNumberTypes());
                XWNumberTypes hashtable = profileNumberTypes[profileDataNumberId];
                // The account entry starts as a Clone of the shared entry. After that, only
                // Digits, NumberFormat and DecimalPrecision are taken from the store, and the
                // entry is marked loaded.
                if (!hashtable.ContainsKey(typeName))
                    hashtable.Add(typeName, numberTypes[typeName].Clone());
                hashtable[typeName].Digits = typeInfo.Digits;
                hashtable[typeName].NumberFormat = typeInfo.NumberFormat;
                hashtable[typeName].DecimalPrecision = typeInfo.DecimalPrecision;
                hashtable[typeName].HaveLoad = true;
            }
            else
            {
                numberTypes[typeName].Digits = typeInfo.Digits;
                numberTypes[typeName].NumberFormat = typeInfo.NumberFormat;
                numberTypes[typeName].DecimalPrecision = typeInfo.DecimalPrecision;
                numberTypes[typeName].HaveLoad = true;
            }
        }

        /// <summary>
        /// 注册数值类型。
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <param name="displayName">类型显示名称</param>
        /// <param name="defaultDigits">默认的小数位数。</param>
        ///<param name="numberFormat">计算结果的数值格式。</param>
        ///<param name="isMoney">是否货币类型</param>
        public static void RegisterNumberType(string typeName, string displayName, int defaultDigits, XWNumberFormat numberFormat, bool isMoney)
        {
            // Each shorter overload adds one default and forwards the call: allowConfigDisplay
            // true, then decimalPrecision 0, allowSummary true, and finally
            // NumberRoundMode.Normal.
            RegisterNumberType(typeName, displayName, defaultDigits, numberFormat, isMoney, true);
        }

        /// <summary>
        /// 注册数值类型。
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <param name="displayName">类型显示名称</param>
        /// <param name="defaultDigits">默认的小数位数。</param>
        ///<param name="numberFormat">计算结果的数值格式。</param>
        ///<param name="isMoney">是否货币类型</param>
        ///<param name="allowConfigDisplay">允许用户进行显示设置。</param>
        public static void RegisterNumberType(string typeName, string displayName, int defaultDigits, XWNumberFormat numberFormat, bool isMoney, bool allowConfigDisplay)
        {
            RegisterNumberType(typeName, displayName, defaultDigits, numberFormat, isMoney, allowConfigDisplay, 0);
        }

        /// <summary>
        /// 注册数值类型。
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <param name="displayName">类型显示名称</param>
        /// <param name="defaultDigits">默认的小数位数。</param>
        ///<param name="numberFormat">计算结果的数值格式。</param>
        ///<param name="isMoney">是否货币类型</param>
        ///<param name="allowConfigDisplay">允许用户进行显示设置。</param>
        ///<param name="decimalPrecision">默认是小数位数。</param>
        public static void RegisterNumberType(string typeName, string displayName, int defaultDigits, XWNumberFormat numberFormat,
            bool isMoney, bool allowConfigDisplay, int decimalPrecision)
        {
            RegisterNumberType(typeName, displayName, defaultDigits, numberFormat, isMoney,
                allowConfigDisplay, decimalPrecision, true);
        }

        /// <summary>
        /// 注册数值类型。
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <param name="displayName">类型显示名称</param>
        /// <param name="defaultDigits">默认的小数位数。</param>
        ///<param name="numberFormat">计算结果的数值格式。</param>
        ///<param name="isMoney">是否货币类型</param>
        ///<param name="allowConfigDisplay">允许用户进行显示设置。</param>
        ///<param name="decimalPrecision">默认是小数位数。</param>
        ///<param name="allowSummary">允许分组汇总。</param>
        public static void RegisterNumberType(string typeName, string displayName, int defaultDigits, XWNumberFormat numberFormat,
            bool isMoney, bool allowConfigDisplay, int decimalPrecision, bool allowSummary)
        {
            RegisterNumberType(typeName, displayName, defaultDigits, numberFormat, isMoney,
                allowConfigDisplay, decimalPrecision, allowSummary, NumberRoundMode.Normal);
        }

        /// <summary>
        /// 注册数值类型。
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <param name="displayName">类型显示名称</param>
        /// <param name="defaultDigits">默认的小数位数。</param>
        ///<param name="numberFormat">计算结果的数值格式。</param>
        ///<param name="isMoney">是否货币类型</param>
        ///<param name="allowConfigDisplay">允许用户进行显示设置。</param>
        ///<param name="decimalPrecision">默认是小数位数。</param>
        ///<param name="allowSummary">允许分组汇总。</param>
        ///<param name="roundMode">数字四舍五入方式。</param>
        public static void RegisterNumberType(string typeName, string displayName, int defaultDigits, XWNumberFormat numberFormat,
           bool isMoney, bool allowConfigDisplay, int decimalPrecision, bool allowSummary, NumberRoundMode roundMode)
        {
            // Names must be unique within the shared table, and a second registration throws. New
            // entries go only into the shared table; account tables that already exist do not
            // receive them.
            if (numberTypes.ContainsKey(typeName))			
            {
                throw new Exception(typeName + "已注册");
            }

            XWNumberTypeInfo info = new XWNumberTypeInfo();
            info.DisplayName = displayName;
            info.Digits = defaultDigits;
            info.NumberFormat = numberFormat;
            info.IsMoney = isMoney;
            info.NumberTypeName = typeName;
            info.AllowConfigDisplay = allowConfigDisplay;
            info.DecimalPrecision = decimalPrecision;
            info.AllowSummary = allowSummary;
            info.RoundMode = roundMode;
            numberTypes.Add(typeName, info);
        }

        /// <summary>
        /// 注册数值类型的存储提供程序。
        /// </summary>
        /// <param name="provider">数值类型的存储提供程序。</param>
        public static void RegisterStoreProvider(IXWNumberTypeConfigStoreProvider provider)
        {
            // Replacing the provider affects later loads only; entries already marked loaded are
            // not read again.
            storeProvider = provider;
        }

        /// <summary>
        /// 注册数据技术员显示设置的存储提供程序。
        /// </summary>
        /// <param name="provider">数据技术员显示设置的存储提供程序。</param>
        public static void RegisterProfileStoreProvider(IProfileNumberTypeProvider provider)
        {
            // The provider is stored even when it is null. With a provider, each account's table
            // is rebuilt from the provider's data and replaces any table already held for that
            // account's hash.
            profileProvider = provider;
            if (provider == null) return;
            IDictionary<string, XWNumberTypes> datas = provider.GetProfileNumberTypeInfo();
            if (datas == null)
            {
                return;
            }

            foreach (string key in datas.Keys)
            {
                // Keys are hashed the same way as the session account key, so NumberTypes and
                // FindInfo find these tables.
                string profileDataNumberId = StringUtils.GetHashCode(key);
                XWNumberTypes types = new XWNumberTypes();
                // An account whose data is null gets no new table, and any table already held for
                // it stays in place.
                if (datas[key] == null) continue;
                XWNumberTypes numberType = datas[key];
                foreach (string numberTypeId in numberType.Keys)
                {
                    // Each entry is added as its Clone rather than as the provider's object.
                    types.Add(numberTypeId, numberType[numberTypeId].Clone());
                }
                if (profileNumberTypes.ContainsKey(profileDataNumberId))
                    profileNumberTypes[profileDataNumberId] = types;
                else
                    profileNumberTypes.Add(profileDataNumberId, types);
            }
        }

        #region 调用由 XWGridColumnConfig 、 XWGridConfig 等控件使用的 API ＝＝＝＝＝

        /// <summary>
        /// 加载数值类型信息。
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <param name="info">数值类型信息</param>
        private static void LoadNumberTypeInfo(string typeName, XWNumberTypeInfo info)
        {
            // 对于数值类型信息进行延期加载，只有在实际中使用该类型时，才到存储中去读取该类型的设置。
            if (!info.HaveLoad)
                LoadNumberTypeInfo(typeName);
        }

        /// <summary>
        /// 取得某数值类型的信息。
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <returns>数值类型信息</returns>
        internal static XWNumberTypeInfo FindInfo(string typeName)
        {
            // 添加支持帐套显示设置的新功能
            // 对若该帐套没有设置信息，则默认从一般信息里取数据
            object profileKeyValue = HttpContext.Current.Session[XWSettings.ProfileKeySessionVarName];
            // Without an account key, only the shared table is consulted, and its entry is
            // returned without a lazy load.
            if (profileKeyValue == null)
                return numberTypes.ContainsKey(typeName) ? numberTypes[typeName] : null;

            string profileDataNumberId = StringUtils.GetHashCode(profileKeyValue.ToString());
            // If the account has no table, or its table lacks the type, the shared entry is
            // returned; when that entry is not loaded, the store's settings go to the account's
            // table.
            if (profileNumberTypes.ContainsKey(profileDataNumberId))
            {
                XWNumberTypes types = profileNumberTypes[profileDataNumberId];
                if (types.ContainsKey(typeName))
                {
                    XWNumberTypeInfo info = types[typeName];
                    LoadNumberTypeInfo(typeName, info);
                    return profileNumberTypes[profileDataNumberId][typeName];
                }
            }
            if (typeName != null && numberTypes.ContainsKey(typeName))
            {
                XWNumberTypeInfo info = numberTypes[typeName];
                LoadNumberTypeInfo(typeName, info);
                return numberTypes[typeName];
            }
            return null;
        }

        /// <summary>
        /// 保存某数值类型的信息。
        /// </summary>
        /// <param name="typeName">类型名称</param>
        /// <param name="info">数值类型信息</param>
        internal static void SaveInfo(string typeName, XWNumberTypeInfo info)
        {
            if (storeProvider == null)
            {
                return;
            }

            XWNumberTypeInfo numberTypeInfo = FindInfo(typeName);
            if (numberTypeInfo == null)
            {
                return;
            }
            // Only Digits is copied into the in-memory entry, while the whole info is passed to
            // the store. Nothing happens when no store is registered or the type is unknown.
            numberTypeInfo.Digits = info.Digits;

            storeProvider.SaveInfo(typeName, info);
        }

        #endregion

        /// <summary>
        /// 加载后端记录的客户端数值显示配置信息。
        /// </summary>
        /// <returns>前端数值显示配置</returns>
        public static IHashObject GetAllInfo()
        {
            IHashObject json = new HashObject();
            // Iterates the shared type names and resolves each one for the current account.
            foreach (string key in numberTypes.Keys)
            {
                // Each FindInfo call may load its type from the store, so one call here can read
                // every type not yet loaded.
                XWNumberTypeInfo info = FindInfo(key);
                json.Add(key, info);
            }
            return json;
        }

        private static IXWNumberTypeConfigStoreProvider storeProvider;
        private static IProfileNumberTypeProvider profileProvider;
    }
}
