/*
 * Abstract base for describing a kind of base data. Subclasses set key, display and version fields
 * and layer sizes through properties, register display columns and fixed cache fields from their
 * constructors, and supply a cache data provider. GetCacheData then asks that provider for the
 * rows changed since a given version.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Script;

namespace Galbenia.XiWa.Script
{
    public abstract class XWBaseInfoConfig {
        /// <summary>
        /// Kept separate from KeyField; UseKeyId depends on this value being non-empty.
        /// </summary>
        private string keyId;
        private string keyField;
 
        private string displayName;
        private string displayField;

        public string DisplayField
        {
            get { return displayField; }
            set { displayField = value; }
        }

        private string baseInfoMaxVersionField;
        /// <summary>
        /// Defaults used unless a subclass assigns other values: five layers, a root code length of
        /// five, and five more per lower level.
        /// </summary>
        private int maxLayer = 5;
        private int rootLayerIdLength = 5;
        private int layerGrowthLength = 5;
        private bool useKeyId = true;

        /// <summary>
        /// Filled by the AddDisplayField overloads in call order and exposed directly through
        /// DisplayFields.
        /// </summary>
        private IList<XWDisplayFieldInfo> displayFields = new List<XWDisplayFieldInfo>();
        private IList<string> fixedCacheField = new List<string>();

        /// <summary>
        /// 添加显示字段
        /// </summary>
        /// <param name="fieldType"></param>
        /// <param name="dataField"></param>
        /// <param name="caption"></param>
        /// <param name="defaultWidth"></param>
        /// <param name="defaultValues">配置值类型为DropDown必须提供</param>
        protected void AddDisplayField(XWFieldType fieldType, string dataField, string caption, int defaultWidth, Dictionary<string, string> defaultValues = null)
        {
            // Passes string.Empty as the sixth argument, which binds to the typeName overload, so
            // fields added this way get an empty TypeName.
            AddDisplayField(fieldType, dataField, caption, defaultWidth, string.Empty, defaultValues);
        }
        /// <summary>
        /// Report-field overload: it throws unless isReportField is true, and it sets ReportField
        /// instead of TypeName.
        /// </summary>
        protected void AddDisplayField(XWFieldType fieldType, string dataField, string caption, int defaultWidth, string reportField, bool isReportField, Dictionary<string, string> defaultValues = null)
        {
            // DropDown fields must supply their option values up front; every other field type
            // accepts null.
            if (fieldType == XWFieldType.DropDown && defaultValues == null)
            {
                throw new ArgumentException("注册【DropDown】字段类型必须提供默认值");
            }
            if (!isReportField)
            {
                throw new ArgumentException("注册ReportField字段，【isReportField】必须为True");
            }
            XWDisplayFieldInfo param = new XWDisplayFieldInfo();
            param.FiledType = fieldType;
            // The data field is lower-cased, so callers may pass it in any case. A null dataField
            // fails here with a NullReferenceException, after the argument checks.
            param.DataField = dataField.ToLower();
            param.Caption = caption;
            param.DefaultWidth = defaultWidth;
            param.ReportField = reportField;
            param.DefaultValues = defaultValues;
            displayFields.Add(param);
        }
        protected void AddDisplayField(XWFieldType fieldType, string dataField, string caption, int defaultWidth, string typeName, Dictionary<string, string> defaultValues = null)
        {
            if (fieldType == XWFieldType.DropDown && defaultValues == null)
            {
                throw new ArgumentException("注册【DropDown】字段类型必须提供默认值");
            }
            XWDisplayFieldInfo param = new XWDisplayFieldInfo();
            param.FiledType = fieldType;
            param.DataField = dataField.ToLower();
            param.Caption = caption;
            param.DefaultWidth = defaultWidth;
            param.TypeName = typeName;
            param.DefaultValues = defaultValues;
            displayFields.Add(param);
        }
        /// <summary>
        /// Appends the name as given, without lower-casing it or removing duplicates.
        /// </summary>
        protected void AddFixedCacheField(string dataField)
        {
            fixedCacheField.Add(dataField);
        }

        /// <summary>
        /// 用于本地查找的键值
        /// </summary>
        public string KeyId
        {
            get
            {
                return keyId;
            }
            set
            {
                keyId = value;
            }
        }

        /// <summary>
        /// 网络传输和缓存时用的唯一值（GUID对应的字段）
        /// </summary>
        public string KeyField
        {
            get
            {
                return keyField;
            }
            set
            {
                keyField = value;
            }
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        /// <summary>
        /// 基础数据最大层级
        /// </summary>
        public int MaxLayer
        {
            get
            {
                return maxLayer;
            }
            set
            {
                maxLayer = value;
            }
        }

        /// <summary>
        /// 根编码长度
        /// </summary>
        public int RootLayerIdLength
        {
            get
            {
                return rootLayerIdLength;
            }
            set
            {
                rootLayerIdLength = value;
            }
        }

        /// <summary>
        /// 下级编码增长长度
        /// </summary>
        public int LayerGrowthLength
        {
            get
            {
                return layerGrowthLength;
            }
            set
            {
                layerGrowthLength = value;
            }
        }



        /// <summary>
        /// 显示字段集合
        /// </summary>
        public IList<XWDisplayFieldInfo> DisplayFields
        {
            // Returns the internal list itself, so a caller that adds to it changes this
            // configuration.
            get
            {
                return displayFields;
            }
        }

        /// <summary>
        /// 固定缓存字段集合（如：做为自定义字段的系统统计字段）
        /// </summary>
        public IList<string> FixedCacheField
        {
            // This is also the live internal list.
            get
            {
                return fixedCacheField;
            }
        }

        /// <summary>
        /// 版本号字段
        /// </summary>
        public string BaseInfoMaxVersionField
        {
            get { return baseInfoMaxVersionField; }
            set { baseInfoMaxVersionField = value; }
        }

        /// <summary>
        /// 使用KeyId构建缓存键值
        /// </summary>
        public bool UseKeyId
        {
            get
            {
                // True only when the flag is set and KeyId has text. With the default true flag
                // and no KeyId assigned, this returns false.
                return useKeyId && !string.IsNullOrEmpty(keyId);
            }
            set
            {
                useKeyId = value;
            }
        }

        public abstract IXWBaseInfoCacheDataProvider GetCacheDataProvider();

        /// <summary>
        /// Each call gets a fresh provider from the subclass and returns that provider's delta
        /// directly.
        /// </summary>
        protected IHashObjectList GetCacheData(int lastMaxVersion)
        {
            IXWBaseInfoCacheDataProvider provider = GetCacheDataProvider();
            return provider.GetDelta(lastMaxVersion);
        }

        /// <summary>
        /// Starts as true for every instance until code sets IsLoadedCustomConfig to false.
        /// </summary>
        bool isLoadedCustomConfig = true;
        /// <summary>
        /// 是否已经加载了自定义配置文件
        /// </summary>
        internal bool IsLoadedCustomConfig
        {
            get
            {
                return isLoadedCustomConfig;
            }
            set
            {
                isLoadedCustomConfig = value;
            }
        }
    }
}
