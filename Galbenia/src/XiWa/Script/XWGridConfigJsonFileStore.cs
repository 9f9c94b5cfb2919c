/*
 * Saves a grid's configuration, and alongside it splits the captions of master-data columns into
 * configurations per type. SaveData scans ColumnsCaption. For each name of the form $A$B$C, it
 * puts the caption under group A as ColumnsCaption[C]. Each group is saved with A as its grid id,
 * and then the grid itself is saved under its own id. Null data, or a null caption set, skips the
 * grouping and saves only the grid.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Script;

namespace Galbenia.XiWa.Script
{
    public class XWGridConfigJsonFileStore : GridConfigJsonFileStore
    {
        public XWGridConfigJsonFileStore(string userIdSessionVarName)
            : base(userIdSessionVarName)
        {
        }

        public XWGridConfigJsonFileStore(string profileKeySessionVarName, string userIdSessionVarName)
            : base(profileKeySessionVarName, userIdSessionVarName)
        {
        }

        public override void SaveData(string gridId, GridConfigData data)
        {
            if (data == null || data.ColumnsCaption == null)//避免报错，暂时屏蔽
            {
                base.SaveData(gridId, data);
                return;
            }
            // 缓存基础资料列的设置，兼容以往的缓存格式
            HashObject baseInfoConfigData = new HashObject();
            IHashObject columnsCaption = data.ColumnsCaption;
            // Grouping finishes before anything is saved, so each type's captions from this grid
            // are written in one call.
            foreach (KeyValuePair<string, object> valuePair in columnsCaption)
            {
                DoWithBaseInfoConfig(baseInfoConfigData, valuePair);
            }
            foreach (KeyValuePair<string, object> valuePair in baseInfoConfigData)
            {
                base.SaveData(valuePair.Key, valuePair.Value as GridConfigData);
            }
            // The grid's own configuration is stored last, after every grouped one.
            base.SaveData(gridId, data);
        }

        private bool GetBaseInfoFromColName(string columnName, out string[] baseInfo)
        {
            baseInfo = null;
            // The length test guards the index read when the name is empty.
            if (columnName.Length == 0 || columnName[0] != '$')
            {
                // 不是以$为起始标识的，无法判断，需要GridView.GetBaseInfoConfig拿字段匹配
                return false;
            }           
            // Example: "$A$B$C" splits into four parts: "", "A", "B" and "C". "$A$B" gives three
            // parts and "$A$B$C$D" gives five, and both are rejected.
            baseInfo = columnName.Split('$');
            if (baseInfo.Length != 4)
            {
                return false;
            }
            return true;
        }

        private HashObject GetBaseConfig(HashObject baseConfigData, string baseType, string config)
        {
            // Creates the per-type entry and its named child on first use, so several columns of
            // one type share one child.
            if (!baseConfigData.ContainsKey(baseType))
            {
                baseConfigData.Add(baseType, new GridConfigData());
            }
            HashObject baseInfoData = baseConfigData.GetValue<HashObject>(baseType);
            if (!baseInfoData.ContainsKey(config))
            {
                baseInfoData.Add(config, new HashObject());
            }
            return (baseInfoData.GetValue<HashObject>(config));
        }
        
        private void DoWithBaseInfoConfig(HashObject baseConfigData, KeyValuePair<string, object> valuePair)
        {
            string[] baseInfo;
            string columnName = valuePair.Key;
            // Only names starting with '$' that have exactly four '$' parts are treated as
            // master data columns.
            if (GetBaseInfoFromColName(columnName, out baseInfo))
            {
                // 是XW基础资料列，需要从列名提出信息
                baseInfo = columnName.Split('$');
                HashObject child = GetBaseConfig(baseConfigData, baseInfo[1], "ColumnsCaption");
                // A later column with the same last part overwrites the earlier caption in that
                // group.
                child[baseInfo[3]] = valuePair.Value;
            }
        }

    }
}
