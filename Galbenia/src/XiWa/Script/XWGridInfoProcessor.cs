/*
 * Builds the configuration sent with a grid. For each base-info column the client reports,
 * ProcessGridInfo finds the type's configuration, applies the client's root layer length, and
 * merges custom display fields when flagged. It collects the results by type name, then adds
 * disallowed fields per permit group, number format types and the default allowXiWa flag.
 * LoadCustomConfig rewrites a configuration's display field list in place and may add
 * configurations for the types those fields name.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Collections;
using System.Collections.Generic;

namespace Galbenia.XiWa.Script
{
    public class XWGridInfoProcessor : IGridInfoProcessor
    {
        /// <summary>
        /// Does nothing when no column permit provider exists, so permitConfigs is then absent from
        /// the result. Each non-empty group name whose provider returns at least one disallowed
        /// field maps to that array.
        /// </summary>
        private void ConfigPermitFields(IHashObject clientInfo, ref IHashObject baseInfoConfigs)
        {
            if (XWSettings.ColumnPermitProvider == null)
            {
                // 没有做字段过滤的实现类
                return;
            }

            // When a provider exists, clientInfo must hold a PermitGroupName list whose entries
            // are strings.
            IList permitGroupNameList = (IList)clientInfo["PermitGroupName"];
            IHashObject permitConfigs = new HashObject();

            XWBaseInfoConfig config;
            String[] disallowFields;
            foreach (String typeName in permitGroupNameList)
            {
                if (String.IsNullOrEmpty(typeName))
                {
                    continue;
                }

                config = XWSettings.FindBaseInfo(typeName);
                disallowFields = XWSettings.ColumnPermitProvider.GetDisallowFields(typeName);

                if (disallowFields == null)
                {
                    continue;
                }

                if (disallowFields.Length == 0)
                {
                    continue;
                }

                permitConfigs[typeName] = disallowFields;
            }

            baseInfoConfigs["permitConfigs"] = permitConfigs;
        }

        public IHashObject ProcessGridInfo(IHashObject clientInfo)
        {
            IHashObject gridInfo = new HashObject();
            IDictionary<String, XWBaseInfoConfig> xwBaseInfoConfigs = new Dictionary<String, XWBaseInfoConfig>();
            // The dictionary is stored before it is filled, so entries added below, including
            // those from LoadCustomConfig, appear in the result.
            gridInfo["baseInfoConfigs"] = xwBaseInfoConfigs;

            // 基本信息
            if (clientInfo.ContainsKey("BaseInfoColumns"))
            {
                IList baseInfoColumns = clientInfo.GetValue<IList>("BaseInfoColumns");
                foreach (HashObject columnInfo in baseInfoColumns)
                {
                    String typeName = columnInfo.GetValue<String>("TypeName");
                    XWBaseInfoConfig baseInfoConfig = XWSettings.FindBaseInfo(typeName);
                    if (baseInfoConfig == null)
                    {
                        continue;
                    }

                    int rootLayerIdLength = columnInfo.GetValue<int>("RootLayerIdLength");
                    // Zero from the client keeps the configured length; any other value is written
                    // into the configuration object that FindBaseInfo returned.
                    baseInfoConfig.RootLayerIdLength = rootLayerIdLength == 0 ? baseInfoConfig.RootLayerIdLength : rootLayerIdLength;

                    // Merging runs before this type's own entry is stored, so LoadCustomConfig can
                    // add referenced types first, and a later column can overwrite them.
                    if (baseInfoConfig.IsLoadedCustomConfig)
                        LoadCustomConfig(xwBaseInfoConfigs, typeName);

                    xwBaseInfoConfigs[typeName] = baseInfoConfig;
                }
            }

            this.ConfigPermitFields(clientInfo, ref gridInfo);

            // 数字格式配置
            gridInfo["numberConfigs"] = XWNumberConfig.NumberTypes;

            gridInfo["allowXiWa"] = XWSettings.GridDefaultAllowXiWa;

            return gridInfo;
        }

        /// <summary>
        /// Leaves everything unchanged unless the type resolves and has a display field list.
        /// </summary>
        static internal void LoadCustomConfig(IDictionary<String, XWBaseInfoConfig> xwBaseInfoConfigs, string typeName)
        {
            IList<XWDisplayFieldInfo> tempList = new List<XWDisplayFieldInfo>();
            XWBaseInfoConfig baseConfig = XWSettings.FindBaseInfo(typeName);
            if (baseConfig == null || baseConfig.DisplayFields == null || xwBaseInfoConfigs == null)
            {
                return;
            }

            IList<XWDisplayFieldInfo> displayFieldsTemp = baseConfig.DisplayFields;

            // 移除所有2005自定义的字段
            foreach (XWDisplayFieldInfo fi in displayFieldsTemp)
            {
                XWDisplayFieldInfo item = fi;
                if (item.IsCustomField == false)
                    tempList.Add(item);
            }
            // 自定义表的自定义字段
            IList<XWDisplayFieldInfo> customFieldList = XWSettings.FindCustomFields(typeName) ?? new List<XWDisplayFieldInfo>();

            // 加载2005数据及自定义字段
            XWDisplayFieldInfo[] customFields = new XWDisplayFieldInfo[customFieldList.Count];
            customFieldList.CopyTo(customFields, 0);

            foreach (XWDisplayFieldInfo cf in customFields)
            {
                XWDisplayFieldInfo item = cf;

                tempList.Add(item);

                // 扩充grid数据中的baseinfoconfigs
                if (String.IsNullOrEmpty(item.TypeName)) continue;
                // Fields naming a type already in the dictionary add nothing; others add that
                // type's configuration when FindBaseInfo finds one.
                if (xwBaseInfoConfigs.Count != 0)
                {
                    if (xwBaseInfoConfigs.ContainsKey(item.TypeName))
                    {
                        continue;
                    }
                }

                XWBaseInfoConfig baseInfoConfig = XWSettings.FindBaseInfo(item.TypeName);
                if (baseInfoConfig != null)
                    xwBaseInfoConfigs[item.TypeName] = baseInfoConfig;
            }

            // The configuration's own list is cleared and refilled. Example: fields A, custom B
            // and C, with custom definitions X and Y, end up as A, C, X, Y.
            displayFieldsTemp.Clear();
            XWDisplayFieldInfo[] fields = new XWDisplayFieldInfo[tempList.Count];
            tempList.CopyTo(fields, 0);
            foreach (XWDisplayFieldInfo fi in fields)
            {
                XWDisplayFieldInfo item = fi;
                displayFieldsTemp.Add(item);
            }
        }

        /// <summary>
        /// Linear search by DataField, returning the first match or null.
        /// </summary>
        private XWDisplayFieldInfo GetDisplayFieldInfo(IList<XWDisplayFieldInfo> FieldInfoList, string dataField)
        {
            foreach (XWDisplayFieldInfo item in FieldInfoList)
            {
                if (item.DataField == dataField)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Removes the first display field whose DataField matches; unknown types or missing fields
        /// leave the configuration unchanged.
        /// </summary>
        private void RemoveDisAllowField(string typeName, string displayField)
        {
            XWBaseInfoConfig config = XWSettings.FindBaseInfo(typeName);
            if (config == null) return;

            int count = config.DisplayFields.Count;
            IList<XWDisplayFieldInfo> displayFields = config.DisplayFields;

            for (int i = 0; i < count; i++)
            {
                if (displayFields[i].DataField == displayField)
                {
                    config.DisplayFields.RemoveAt(i);
                    return;
                }
            }
        }
    }
}
