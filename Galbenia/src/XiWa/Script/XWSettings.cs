/*
 * Holds process-wide configuration in static fields: registries of base-info configs, business
 * data providers and system reports, plus provider hooks and feature flags. The static constructor
 * runs once before first use and registers grid processing, client cache providers and resource
 * path aliases with the web layer. Base-info configs are stored either under a plain type name or,
 * for the account set held in Session, under that account set's hash code, an underscore and the
 * type name. FindBaseInfo prefers the account-set entry and, once per account set, asks the
 * registered profile provider to fill such entries in; ProfileBaseInfoClear resets that record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.Configuration;
using Carpa.Common;
using Galbenia.XiWa.UI;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.Configuration;
using Galbenia.Web.UI;

namespace Galbenia.XiWa.Script
{
    public class XWSettings
    {
        private static string baseInfoMaxVersionField = "xiwamaxnumber";
        /// <summary>
        /// This is a plain Dictionary shared by all requests. Access to it is guarded by locking
        /// on the dictionary itself.
        /// </summary>
        private static IDictionary<string, XWBaseInfoConfig> baseInfoConfigs = new Dictionary<string, XWBaseInfoConfig>();
        /// <summary>
        /// 用于处理用于字段显示权限的列权限提供者
        /// </summary>
        private static IXWColumnPermitProvider columnPermitProvider;

        private static bool gridDefaultAllowXiWa = true;
        /// <summary>
        /// Created on first use by either BusinessDataProviders or RegisterBusinessDataProvider,
        /// and keyed by display name.
        /// </summary>
        private static IDictionary<string, IXWBusinessDataProvider> businessDataProviders;
        private static IXWProfileBaseInfoProvider profileBaseInfoProvider;    // 配置Profile对应的基础档案的提供者
        // 为了防止 RegisterProfileBaseInfo 被重复调用
        private static Hashtable profileBaseInfoRegistered = Hashtable.Synchronized(new Hashtable());

        private static bool useXiWa4 = false;
        private static IXWHostService hostService;
        private static IXWQueryProvider queryProvider;

        private XWSettings()
        {
        }      
        /// <summary>
        /// Runs once, before any static member is first used. This puts the memory-sort default,
        /// the grid info processor, the named client cache providers and the "_XW" and "_CXW" path
        /// aliases in place whenever XWSettings is touched.
        /// </summary>
        static XWSettings()
        {
            Galbenia.Web.Script.Settings.DbPagerDataSourceDefaultUseMemorySort = true;
            PageService.RegisterGridInfoProcessor(new XWGridInfoProcessor());
            Settings.RegisterClientCacheProvider("__SkinConfig", new Internal.SkinConfigClientCacheProvider());
            CarpaWebSection.ApplicationSettings.PathMap["_XW"] = "Carpa.XiWa";     //定义Carpa.XiWa的资源文件
            CarpaWebSection.ApplicationSettings.PathMap["_CXW"] = "Carpa.Windows.Controls.XiWa";     //定义Carpa.Windows.Controls.XiWa的资源文件
            Settings.RegisterClientCacheProvider("__ReportLimitData", new ReportLimitDataProvider());
            Settings.RegisterClientCacheProvider("__CustomReportConfig", new Internal.CustomReportConfigCacheProvider());
            Settings.RegisterClientCacheProvider("__BusinessData", new Internal.BusinessDataListClientCacheProvider());
            Settings.RegisterClientCacheProvider("__SelfDataType", new Internal.SelfDataTypeClientCacheProvider());
        }
        /// <summary>
        /// 得到或设置记录版本号的字段名，默认值是“xiwamaxnumber”
        /// </summary>
        public static string BaseInfoMaxVersionField
        {
            get
            {
                return XWSettings.baseInfoMaxVersionField;
            }
            set
            {
                XWSettings.baseInfoMaxVersionField = value;
            }
        }

        /// <summary>
        /// 得到或设置帐套保存在Session中的键名
        /// </summary>
        public static string ProfileKeySessionVarName
        {
            get
            {
                // Delegates to the web Settings, so both layers read the same Session key.
                return Settings.ProfileKeySessionVarName;
            }
            set
            {
                Settings.ProfileKeySessionVarName = value;
            }
        }

        /// <summary>
        /// Read-only here; the value is set through RegisterColumnPermitProvider.
        /// </summary>
        internal static IXWColumnPermitProvider ColumnPermitProvider
        {
            get
            {
                return columnPermitProvider;
            }
        }

        internal static IDictionary<string, XWBaseInfoConfig> BaseInfoConfigs
        {
            get { return baseInfoConfigs; }
        }

        internal static IDictionary<string, IXWBusinessDataProvider> BusinessDataProviders
        {
            get
            {
                if (businessDataProviders == null)
                {
                    businessDataProviders = new Dictionary<string, IXWBusinessDataProvider>();
                }
                return businessDataProviders;
            }
        }

        /// <summary>
        /// Null until the first RegisterSystemReport call, so readers must allow for null.
        /// </summary>
        internal static IDictionary<string, string> SystemReports { get; private set; }
        
        /// <summary>
        /// 得到或设置是否默认使用西娃
        /// </summary>
        public static bool GridDefaultAllowXiWa
        {
            get { return gridDefaultAllowXiWa; }
            set { gridDefaultAllowXiWa = value; }
        }

        public static void RegisterSystemReport(string procedureName, string jsonCustomReport) {
            if (SystemReports == null)
                SystemReports = new Dictionary<string, string>();
            // A later registration for the same procedure name replaces the earlier JSON.
            SystemReports[procedureName] = jsonCustomReport;
        }

        public static void RegisterProfileBaseInfoProvider(IXWProfileBaseInfoProvider provider)
        {
            // Replaces any earlier provider. FindBaseInfo calls it at most once per account set
            // until ProfileBaseInfoClear runs.
            profileBaseInfoProvider = provider;
        }

        /// <summary>
        /// 注册基础信息内容
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="baseInfoConfig"></param>
        public static void RegisterBaseInfo(string typeName, XWBaseInfoConfig baseInfoConfig)
        {
            // Both fields are checked before the lock is taken. A type name that is already
            // registered throws rather than being replaced.
            if (string.IsNullOrEmpty(baseInfoConfig.KeyField))
                throw new InvalidOperationException("KeyField未指定");
            if (string.IsNullOrEmpty(baseInfoConfig.DisplayName))
                throw new InvalidOperationException("DisplayName未指定");
            lock (baseInfoConfigs)
            {
                if (XWSettings.baseInfoConfigs.ContainsKey(typeName))
                    throw new InvalidOperationException(string.Format("{0}已注册", typeName));
                XWSettings.baseInfoConfigs.Add(typeName, baseInfoConfig);
            }
        }

        public static void RegisterSelfDataBaseInfo()
        {
            // Does nothing unless UseXiWa3 is on; turning UseXiWa4 on also turns it on.
            if (!UseXiWa3)
                return;
            using (var dbHelper = Internal.SelfDataAppUtils.CreateDbHelper())
            {
                XWTableManager.CreateSelfDataType(dbHelper);

                // Only rows with deleted = 0 are registered. A null result ends the method with
                // nothing registered.
                var ds = dbHelper.Select(@"select _Id,Name from xw_selfdatatype where deleted = 0");
                if (ds == null)
                    return;
                foreach (var row in ds)
                {
                    int dataTypeId = row.GetValue<int>("_id");
                    string dataTypeName = row.GetValue<string>("Name");
                    var selfDataBaseInfoConfig =
                        new Internal.SelfDataBaseInfoConfig(dataTypeId, dataTypeName);//自为数据的BaseInfo集合
                    RegisterSelfDataBaseInfo(dataTypeId, selfDataBaseInfoConfig);
                }
            }
        }
        internal static void RegisterSelfDataBaseInfo(int dataTypeId, XWBaseInfoConfig selfDataBaseInfoConfig)
        {
            // Example: id 7 gives "__selfdatatype7". An id already present is skipped quietly,
            // unlike RegisterBaseInfo, which throws.
            string typeName = string.Format("__selfdatatype{0}", dataTypeId.ToString());
            lock (baseInfoConfigs)
            {
                if (!baseInfoConfigs.ContainsKey(typeName))
                    baseInfoConfigs.Add(typeName, selfDataBaseInfoConfig);
            }
        }
        /// <summary>
        /// 注册用于处理用于字段显示权限的列权限提供者
        /// </summary>
        /// <param name="provider"></param>
        public static void RegisterColumnPermitProvider(IXWColumnPermitProvider provider)
        {
            XWSettings.columnPermitProvider = provider;
        }

        /// <summary>
        /// 为当前帐套注册基础信息内容
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="baseInfoConfig"></param>
        public static void RegisterProfileBaseInfo(string typeName, XWBaseInfoConfig baseInfoConfig)
        {
            // Needs an HttpContext with a Session, and throws when no account set value is stored
            // there.
            object profileValue = HttpContext.Current.Session[XWSettings.ProfileKeySessionVarName];
            if (profileValue == null)
                throw new InvalidOperationException("帐套为空!");
            // The name must match the "{0}_{1}" format that FindBaseInfo builds; e.g. hash "ABC"
            // and type "Customer" give "ABC_Customer".
            var newTypeName = StringUtils.GetHashCode(profileValue.ToString()) + '_' + typeName;      // 得到随帐套而不同的typeName，以使它们指向不同BaseInfoConfig
            lock (baseInfoConfigs)
            {
                // Any earlier config for this account set is replaced. RegisterBaseInfo takes the
                // same lock again, and Monitor locks are reentrant, so the remove and add both
                // happen under one lock without blocking.
                if (baseInfoConfigs.ContainsKey(newTypeName))
                    baseInfoConfigs.Remove(newTypeName);
                XWSettings.RegisterBaseInfo(newTypeName, baseInfoConfig);
            }
        }

        public static XWBaseInfoConfig FindBaseInfo(string typeName)
        {
            // The shared config is read first. It is the fallback whenever no account-set config
            // exists, and it may be null.
            XWBaseInfoConfig constantBaseInfoConfig;
            lock (baseInfoConfigs)
                constantBaseInfoConfig = baseInfoConfigs.ContainsKey(typeName) ? baseInfoConfigs[typeName] : null;
            // Session is read on every call, so any caller needs an HttpContext with a Session.
            object profileValue = HttpContext.Current.Session[ProfileKeySessionVarName];
            if (profileValue == null)
                return constantBaseInfoConfig;      // 没有帐套，取公共的
            else
            {
                string typeHashCode = StringUtils.GetHashCode(profileValue.ToString());
                if (profileBaseInfoProvider != null)
                {
                    // The unlocked ContainsKey skips locking once an account set is handled, and
                    // the second check inside the lock stops two requests from both running the
                    // provider. The hash is marked only after the provider returns, so a provider
                    // that throws is tried again on the next call.
                    if (!profileBaseInfoRegistered.ContainsKey(typeHashCode))
                    {
                        bool lockTaken = false;
                        try
                        {
                            Monitor.Enter(profileBaseInfoRegistered, ref lockTaken);
                            if (!profileBaseInfoRegistered.ContainsKey(typeHashCode))
                            {
                                profileBaseInfoProvider.RegisterProfileBaseInfo();
                                profileBaseInfoRegistered[typeHashCode] = true;
                            }
                        }
                        finally
                        {
                            if (lockTaken) Monitor.Exit(profileBaseInfoRegistered);
                        }
                    }
                }
                string profileTypeName = string.Format("{0}_{1}", typeHashCode, typeName);
                lock (baseInfoConfigs)
                {
                    if (baseInfoConfigs.ContainsKey(profileTypeName))
                        return baseInfoConfigs[profileTypeName];
                    else
                        return constantBaseInfoConfig;
                }
            }
        }

        /// <summary>
        /// Builds display-field descriptions from the custom field JSON stored for the type. Each
        /// entry's key becomes the data field.
        /// </summary>
        internal static IList<XWDisplayFieldInfo> FindCustomFields(string typeName)
        {
            IList<XWDisplayFieldInfo> fieldInfos = new List<XWDisplayFieldInfo>();
            object obj = new Galbenia.Web.Script.UI.UIConfigJsonFileStore("BaseInfo").LoadData(typeName);
            if (obj != null && obj is HashObject)
            {
                IHashObject config = (HashObject)obj;
                foreach (var item in config)
                {
                    IHashObject customfieldObj = item.Value as HashObject;
                    XWDisplayFieldInfo field = new XWDisplayFieldInfo();
                    int editKind = customfieldObj.GetValue<int>("EditKind");
                    field.FiledType = GetFieldType(editKind);
                    field.TypeName = customfieldObj.GetValue<string>("BaseInfoTypeName");
                    // Number and date fields carry no base-info type, so they never look up a
                    // display field.
                    if (field.FiledType == XWFieldType.Number || field.FiledType == XWFieldType.Date)
                        field.TypeName = null;
                    field.DataField = item.Key;
                    field.Caption = customfieldObj.GetValue<string>("Label");
                    field.AllowDelete = customfieldObj.GetValue<bool>("AllowDelete");
                    field.AllowModify = customfieldObj.GetValue<bool>("AllowModify");
                    field.DisplayField = customfieldObj.GetValue<string>("DisplayField");
                    field.DefaultWidth = 80;
                    field.IsCustomField = true;
                    // A DisplayField given in the JSON wins. Otherwise the referenced type's
                    // DisplayField is used when that type is registered.
                    if (field.TypeName != null && string.IsNullOrEmpty(field.DisplayField))//需要通过自定义类型查找默认的名称
                    {
                        XWBaseInfoConfig baseInfo = FindBaseInfo(field.TypeName);
                        if (baseInfo != null)
                        {
                            field.DisplayField = baseInfo.DisplayField;
                        }
                    }
                    fieldInfos.Add(field);
                }
            }

            return fieldInfos;
        }

        internal static void LoadCustomFieldConfig(XWBaseInfoConfig baseInfoConfig, string typeName)
        {
            // Runs only while IsLoadedCustomConfig is true and clears the flag first, so each time
            // the flag is set gives one reload. A null config is ignored.
            if (baseInfoConfig == null || !baseInfoConfig.IsLoadedCustomConfig)
                return;
            baseInfoConfig.IsLoadedCustomConfig = false;

            #region 找到并且移除自定义的扩展项目
            // Custom fields are collected first and removed afterwards, so DisplayFields is not
            // changed while it is being enumerated.
            IList<XWDisplayFieldInfo> existCustomFields = new List<XWDisplayFieldInfo>();
            XWDisplayFieldInfo field;
            foreach (var fip in baseInfoConfig.DisplayFields)
            {
                field = fip;
                if (field.IsCustomField)
                {
                    existCustomFields.Add(field);
                }
            }
            foreach (var eField in existCustomFields)
            {
                field = eField;
                if (baseInfoConfig.DisplayFields.Contains(field))
                    baseInfoConfig.DisplayFields.Remove(field);
            }
            #endregion

            object obj = new Galbenia.Web.Script.UI.UIConfigJsonFileStore("BaseInfo").LoadData(typeName);
            // Data that is missing or not a HashObject leaves only the non-custom fields.
            if (obj != null && obj is HashObject)
            {
                IHashObject config = (HashObject)obj;
                foreach (var item in config)
                {
                    IHashObject customfieldObj = item.Value as HashObject;
                    field = new XWDisplayFieldInfo();
                    int editKind = customfieldObj.GetValue<int>("EditKind");
                    field.FiledType = GetFieldType(editKind);
                    field.TypeName = customfieldObj.GetValue<string>("BaseInfoTypeName");
                    if (field.FiledType == XWFieldType.Number || field.FiledType == XWFieldType.Date)
                        field.TypeName = null;
                    field.DataField = item.Key;
                    field.Caption = customfieldObj.GetValue<string>("Label");
                    field.DefaultWidth = 80;
                    field.IsCustomField = true;
                    // Unlike FindCustomFields, this reads no stored DisplayField, AllowDelete or
                    // AllowModify. The display field comes only from the referenced type's config.
                    if (field.TypeName != null)
                    {
                        XWBaseInfoConfig typeBaseInfo = FindBaseInfo(field.TypeName);
                        if (typeBaseInfo != null)
                            field.DisplayField = typeBaseInfo.DisplayField;
                    }
                    baseInfoConfig.DisplayFields.Add(field);
                }
            }
        }

        private static XWFieldType GetFieldType(int editKind)
        {
            // Example: EditKind 3 maps to Date, while 0, 4 or any other unlisted value maps to
            // Text.
            if (editKind == 1)//数值
                return XWFieldType.Number;
            else if (editKind == 2)//基础档案
                return XWFieldType.CustomBaseInfo;
            else if (editKind == 3)//日期
                return XWFieldType.Date;
            else//备注和文本框
                return XWFieldType.Text;
        }

        public static void RegisterBusinessDataProvider(string displayName, IXWBusinessDataProvider businessDataProvider)
        {
            if (businessDataProviders == null)
                businessDataProviders = new Dictionary<string, IXWBusinessDataProvider>();
            // The first provider registered under a display name is kept, and later ones are
            // ignored.
            if (!businessDataProviders.ContainsKey(displayName))
                businessDataProviders.Add(displayName, businessDataProvider);
        }

        /// <summary>
        /// 为Profile清空数据。
        /// </summary>
        /// <remarks>
        /// <para>在设置Profile到Session之后，调用本方法用于清空Profile数据，以便重新安装。</para>
        /// <para>在"切换账套"时需调用此方法，便于重新安装Profile</para>
        /// </remarks>
        public static void ProfileBaseInfoClear()
        {
            // Clearing lets FindBaseInfo call the profile provider again for every account set.
            // Configs already registered stay in baseInfoConfigs until RegisterProfileBaseInfo
            // replaces them.
            if (profileBaseInfoRegistered != null)
            {
                profileBaseInfoRegistered.Clear();
            }
        }

        /// <summary>
        /// 得到或者设置服务提供者接口
        /// </summary>
        public static IXWHostService HostService
        {
            get {   return XWSettings.hostService;  }
            set {   XWSettings.hostService = value; }
        }        

        /// <summary>
        /// 得到或者设置查询接口
        /// </summary>
        public static IXWQueryProvider QueryProvider
        {
            get { return XWSettings.queryProvider;    }
            set { XWSettings.queryProvider = value;   }
        }

        internal static string QueryConnectionString
        {
            get
            {
                // Throws InvalidOperationException when no QueryProvider has been set.
                if (XWSettings.QueryProvider == null)
                    throw new InvalidOperationException("没有设置 XWSettings.QueryProvider");
                return XWSettings.QueryProvider.GetConnectionString();
            }
        }

        internal static bool UseXiWa3 { get; set; }

        public static bool UseXiWa4
        {
            get { return useXiWa4; }
            set {
                // Only true is applied, and it turns on UseXiWa3 as well. Assigning false leaves
                // both flags as they are.
                if (value)
                {
                    XWSettings.UseXiWa3 = useXiWa4 = value;
                }
            }
        }

        public static bool PhysicalRemoveSelfData { get; set; }

        /// <summary>
        /// 设置自为数据服务提供者
        /// </summary>
        public static ISelfData SelfData { get; set; }

        public static bool XWDbPagerDataSourceRound { get; set; }
        
    }

}
