/*
 * Turns a raw query DataTable into a display table by adding looked-up base-information columns
 * and computed expression columns. Configuration comes first, through the constructors,
 * SetGridConfig, UpdateJoins and UpdateExpressions. These fill the shared lists of joins,
 * expressions and numeric fields and the map of number-type names. After SourceTable is set,
 * JoinBaseInfo clones the schema, appends the join columns and fills each row from the profile
 * cache; BindExpressionFields then appends one column for each expression on that table and fills
 * it row by row. Join columns are appended and filled by walking the same grouped map in the same
 * order, so each value's position matches its column's position.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Script;
using System.Data;
using Galbenia.Web.Script.UI;
using System.Collections;
using Galbenia.Common;
using Galbenia.XiWa.Script.Internal;
using BusinessStatData = Galbenia.XiWa.Script.Internal.XWBusinessStatData;

namespace Galbenia.XiWa.Script.Internal
{
    /// <summary>
    /// 数据源辅助类
    /// </summary>
    public sealed class XWPagerDataSourceHelper
    {
        #region Private Members
        /// <summary>
        /// Must be set before JoinBaseInfo; AppendBaseInfoColumn may remove columns from it.
        /// </summary>
        private DataTable sourceTable;
        private IDictionary<string, object> newValuesMap = new Dictionary<string, object>();
        /// <summary>
        /// Join definitions. AddBaseInfoJoin keeps at most one for each NewDataField, while
        /// UpdateJoins scans this list itself.
        /// </summary>
        private IList<XWBaseInfoJoin> baseInfoJoins = new List<XWBaseInfoJoin>();
        /// <summary>
        /// Index from NewDataField to join, which AddBaseInfoJoin uses to drop duplicates;
        /// UpdateJoins does not record joins here.
        /// </summary>
        private IHashObject baseInfoJoinKeys = new HashObject();
        private IList<XWColumnExpressionInfo> columnExpressions = new List<XWColumnExpressionInfo>();
        /// <summary>
        /// Fields treated as numeric; expression fields and summary fields are merged in without
        /// duplicates.
        /// </summary>
        private IList<string> numberFields = new List<string>();
        private const string cColumnsExpressionsKey = "ColumnsExpressions";

        /// <summary>
        /// Maps a field name to a number type name. It is passed into every expression evaluation
        /// so that variables are rounded by the expression's context.
        /// </summary>
        private IDictionary<string, object> numberTypeNames = new Dictionary<string, object>();
        #endregion

        #region Constructor
        /// <summary>
        /// 初始化一个数据源辅助对象
        /// </summary>
        public XWPagerDataSourceHelper(IList<XWBaseInfoJoin> baseInfoJoins, IList<string> numberFields, IList<XWColumnExpressionInfo> columnExpressions)
        {
            // The lists are kept by reference, so later Add and Clear calls made here also change
            // the caller's lists.
            this.baseInfoJoins = baseInfoJoins;
            this.numberFields = numberFields;
            this.columnExpressions = columnExpressions;
        }
        /// <summary>
        /// 初始化一个数据源辅助对象
        /// </summary>
        public XWPagerDataSourceHelper(IList<XWBaseInfoJoin> baseInfoJoins, IList<string> numberFields, IList<XWColumnExpressionInfo> columnExpressions, IDictionary<string, object> numberTypeNames)
            : this(baseInfoJoins, numberFields, columnExpressions)
        {
            // Replaces the empty default map; AddNumberTypeNames later adds into this same
            // dictionary.
            this.numberTypeNames = numberTypeNames;
        }
        #endregion

        #region Public Members

        /// <summary>
        /// 源数据库原始数据表
        /// </summary>
        public DataTable SourceTable
        {
            get { return sourceTable; }
            set { sourceTable = value; }
        }

        #endregion

        #region Private Methods

        private IList<XWColumnExpressionInfo> ColumnExpressions
        {
            get { return columnExpressions; }
        }

        /// <summary>
        /// 获取需要进行基本信息关联的映射表
        /// </summary>
        private IDictionary<string, IDictionary<string, IList<XWBaseInfoJoin>>> GetJoinBaseInfoMap()
        {
            // Groups joins by TypeName and then by DataField, keeping list order within each
            // group. Example: the joins (Unit, UnitId, Name) and (Unit, UnitId, Code) share one
            // list under Unit → UnitId, so a single key value feeds two display columns.
            IDictionary<string, IDictionary<string, IList<XWBaseInfoJoin>>> joinBaseInfoMap = new Dictionary<string, IDictionary<string, IList<XWBaseInfoJoin>>>();

            //获取数据源中需要进行基本信息关联的类型映射表
            foreach (XWBaseInfoJoin baseInfoJoin in baseInfoJoins)
            {
                IDictionary<string, IList<XWBaseInfoJoin>> typeBaseInfoJoinMap;
                if (!joinBaseInfoMap.TryGetValue(baseInfoJoin.TypeName, out typeBaseInfoJoinMap))
                {
                    typeBaseInfoJoinMap = new Dictionary<string, IList<XWBaseInfoJoin>>();
                    joinBaseInfoMap[baseInfoJoin.TypeName] = typeBaseInfoJoinMap;
                }

                //获取数据源中需要根据类型的数据字段，找出该字段对应的所有基本信息关联信息，以便后续使用
                IList<XWBaseInfoJoin> fieldJoins;
                if (!typeBaseInfoJoinMap.TryGetValue(baseInfoJoin.DataField, out fieldJoins))
                {
                    fieldJoins = new List<XWBaseInfoJoin>();
                    typeBaseInfoJoinMap[baseInfoJoin.DataField] = fieldJoins;
                }
                fieldJoins.Add(baseInfoJoin);
            }
            return joinBaseInfoMap;
        }


        //数据源中某个基本信息类型中的任一个显示字段中的值，可能用于多个地方进行关联显示，所以要循环进行关联
        private int AppendBaseInfoColumn(DataTable desTable, IDictionary<string, IDictionary<string, IList<XWBaseInfoJoin>>> baseInfoJoinMap, IHashObject tableColumns)
        {
            //循环所有类型
            int count = 0;
            // Adds destination columns in exactly the order in which BindBaseInfoFields later
            // writes values: for each join, an optional string key column followed by the display
            // column. The returned count is the net number of columns added.
            foreach (KeyValuePair<string, IDictionary<string, IList<XWBaseInfoJoin>>> typeJoinFieldMap in baseInfoJoinMap)
            {
                //该类型下需要进行关联的所有字段
                foreach (KeyValuePair<string, IList<XWBaseInfoJoin>> joinFieldKeyMap in typeJoinFieldMap.Value)
                {
                    //从该字段的数据里获取所对应的KEY和基本信息类型
                    foreach (XWBaseInfoJoin baseInfoJoin in joinFieldKeyMap.Value)
                    {
                        // Skips joins whose key field is neither a source column nor a custom key
                        // registered by GetTableColumns; BindBaseInfoFields skips the same fields.
                        if (!tableColumns.ContainsKey(baseInfoJoin.DataField))
                            continue;
                        //从数据源表创建列
                        if (tableColumns.ContainsKey(baseInfoJoin.NewDataField))
                        {
                            // A source column with the join's output name is dropped from both
                            // tables so the joined value takes its place. Because sourceTable
                            // loses the column too, the row copy in JoinBaseInfo shrinks to match.
                            sourceTable.Columns.Remove(baseInfoJoin.NewDataField);
                            desTable.Columns.Remove(baseInfoJoin.NewDataField);
                            count--;
                        }
                        // Custom joins flagged LoadKeyValue get an extra string column for the
                        // resolved key. It sits before the display column, matching the extra slot
                        // that GetCacheRecord fills.
                        if (baseInfoJoin.FieldType == XWFieldType.CustomBaseInfo && !desTable.Columns.Contains(baseInfoJoin.DataField) && baseInfoJoin.LoadKeyValue)
                        {
                            desTable.Columns.Add(baseInfoJoin.DataField, typeof(string));
                        }
                        // For custom joins the column type comes from the EditType stored in
                        // CustomBaseInfo, defaulting to Text; only Number gives a decimal column.
                        XWFieldType type = baseInfoJoin.CustomBaseInfo == null ? baseInfoJoin.FieldType : baseInfoJoin.CustomBaseInfo.GetValue("EditType", XWFieldType.Text);
                        if (type == XWFieldType.Number)
                        {
                            desTable.Columns.Add(baseInfoJoin.NewDataField, typeof(decimal));
                        }
                        else
                        {
                            desTable.Columns.Add(baseInfoJoin.NewDataField, typeof(string));
                        }
                        ++count;
                    }

                }
            }
            return count;
        }

        /// <summary>
        /// The list is built in columnExpressions order, and BindExpressionFields relies on that
        /// order to pair expression i with info i.
        /// </summary>
        private IList<XWColumnExpression> CreateExpressions()
        {
            IList<XWColumnExpression> list = new List<XWColumnExpression>();
            BusinessStatData busData = new BusinessStatData(null);
            // Only the XiWa3 engine gets business data over the source table; otherwise the data
            // wraps a null table.
            if (XWSettings.UseXiWa3)
            {
                busData = new BusinessStatData(sourceTable);
            }
            foreach (XWColumnExpressionInfo expressionInfo in columnExpressions)
            {
                list.Add(new XWColumnExpression(expressionInfo.Expression, busData));
            }
            return list;
        }

        //绑定基本信息表达式列
        private void AppendExpressionColumns(DataTable desTable)
        {
            // Columns are appended after all existing columns, in columnExpressions order, before
            // any values are computed.
            foreach (XWColumnExpressionInfo expressionInfo in columnExpressions)
            {
                if (IsNumberTypeExpression(desTable.Columns, expressionInfo.Expression))
                    desTable.Columns.Add(expressionInfo.DataField, typeof(decimal));
                else
                    desTable.Columns.Add(expressionInfo.DataField, typeof(string));
            }
        }

        /// <summary>
        /// Splits the formula on + - * / ( ) and tab and looks for tokens that name existing
        /// columns; any string or object column makes the result textual. Example: "Price*Qty" with
        /// a decimal Price and an int Qty gives true, "Name+Code" with a string Name gives false,
        /// and "1+2", which matches no column, gives true.
        /// </summary>
        private bool IsNumberTypeExpression(DataColumnCollection columns, string Expression)
        {
            char[] sperate = new char[] { '+', '-', '*', '/', '(', ')', '\t'};
            string[] arryCol=Expression.Split(sperate);
            foreach (string col in arryCol)
            {
                if (!columns.Contains(col))
                    continue;
                if (columns[col].DataType == typeof(string) || columns[col].DataType == typeof(object))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 基本信息ID绑定到单元格
        /// </summary>
        /// <param name="baseInfoJoinMap"></param>
        /// <param name="profileCache"></param>
        /// <param name="row"></param>
        /// <param name="newValues"></param>
        /// <param name="tableColumns"></param>
        /// <param name="index"></param>
        private void BindBaseInfoFields(IDictionary<string, IDictionary<string, IList<XWBaseInfoJoin>>> baseInfoJoinMap, XWProfileCache profileCache, DataRow row, object[] newValues, IHashObject tableColumns, ref int index)
        {
            foreach (KeyValuePair<string, IDictionary<string, IList<XWBaseInfoJoin>>> typeJoinFieldMap in baseInfoJoinMap)
            {
                // Cache lookups use the lowercased type name.
                string typeName = typeJoinFieldMap.Key.ToLower();
                XWBaseInfoCache baseCache = GetBaseInfoCache(profileCache, typeName);
                foreach (KeyValuePair<string, IList<XWBaseInfoJoin>> joinFieldKeyMap in typeJoinFieldMap.Value)
                {
                    string dataField = joinFieldKeyMap.Key;
                    // Uses the same filter as AppendBaseInfoColumn, so index advances only over
                    // columns that were created.
                    if (!tableColumns.ContainsKey(dataField))
                        continue;
                    //该字段的数据
                    object keyValue = string.Empty;
                    // A key field missing from the row leaves an empty string as the key rather
                    // than null, so the lookup branch still runs.
                    if (row.Table.Columns.Contains(dataField))
                        keyValue = row[dataField];
                    //为空
                    if (keyValue == DBNull.Value || keyValue == null)
                    {
                        // With no key, only the first slot is set to DBNull and index skips one
                        // slot for each join; the other slots stay null in the array.
                        newValues[index] = DBNull.Value;
                        //保存同一个关联出来的key值需要匹配多个基本信息进行关联时
                        index += joinFieldKeyMap.Value.Count;
                    }
                    else
                    {
                        foreach (XWBaseInfoJoin baseInfoJoin in joinFieldKeyMap.Value)//需要关联多个显示字段
                        {
                            // For custom joins, GetCacheRecord writes the values itself, may move
                            // index past a key slot, and returns null; the following assignment is
                            // skipped for those joins.
                            IHashObject baseInfo = GetCacheRecord(baseInfoJoin, profileCache, baseCache, row, newValues, keyValue, ref index);
                            //基本信息表中的记录
                            if (baseInfoJoin.FieldType != XWFieldType.CustomBaseInfo)
                                newValues[index] = baseInfo == null ? DBNull.Value : baseInfo.GetValue<object>(baseInfoJoin.DisplayField) ?? DBNull.Value;
                            // Runs for every join and clears values that cannot be parsed for
                            // Number or Date columns.
                            ConvertFieldType(newValues, index, baseInfoJoin);
                            index += 1;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Leaves values that parse as they are and replaces values that don't parse with DBNull.
        /// Example: "abc" for a Number join becomes DBNull, while "12.5" is kept unchanged.
        /// </summary>
        private static void ConvertFieldType(object[] newValues, int index, XWBaseInfoJoin baseInfoJoin)
        {
            if (newValues[index] == DBNull.Value)
                return;
            XWFieldType type = baseInfoJoin.CustomBaseInfo != null ? baseInfoJoin.CustomBaseInfo.GetValue("EditType", XWFieldType.Text) : baseInfoJoin.FieldType;
            if (type == XWFieldType.Number)
            {
                decimal s = 0;
                if (newValues[index] == null || !decimal.TryParse(newValues[index].ToString(), out s))
                {
                    newValues[index] = DBNull.Value;
                }
            }
            if (type == XWFieldType.Date)
            {
                DateTime dt = DateTime.Now;
                if (newValues[index] == null || !DateTime.TryParse(newValues[index].ToString(), out dt))
                {
                    newValues[index] = DBNull.Value;
                }
            }
        }
        /// <summary>
        /// Direct joins look the key up in the type's cache. Custom joins take a two-step path:
        /// read the row's KeyField value, find that record in the cache for the TypeName held in
        /// CustomBaseInfo, and take its DataField as the new key. That key is then looked up in the
        /// join's own TypeName cache and its DisplayField is written. Custom joins write newValues
        /// directly and return null on both paths.
        /// </summary>
        private IHashObject GetCacheRecord(XWBaseInfoJoin baseInfoJoin, XWProfileCache profileCache, XWBaseInfoCache baseCache, DataRow row, object[] newValues, object keyValue, ref int index)
        {
            if (baseInfoJoin.FieldType != XWFieldType.CustomBaseInfo)
                return baseCache.GetRecord(keyValue);

            IHashObject customBaseInfo = baseInfoJoin.CustomBaseInfo;
            string destTypeName = customBaseInfo.GetValue<string>("TypeName");
            XWBaseInfoCache destBaseCache = GetBaseInfoCache(profileCache, destTypeName);
            string keyField = customBaseInfo.GetValue<string>("KeyField");
            // A row without the configured key column yields no record.
            IHashObject baseInfo = row.Table.Columns.Contains(keyField) ? destBaseCache.GetRecord(row[keyField]) : null;
            if (baseInfo == null)
            {
                if (baseInfoJoin.LoadKeyValue)
                {
                    // Skips the key slot so the display slot stays aligned even when nothing is
                    // found.
                    ++index;
                }
                return null;
            }

            // Reassigns only the local copy of keyValue; the caller's key is unchanged.
            keyValue = baseInfo.GetValue<string>(baseInfoJoin.DataField);
            if (baseInfoJoin.LoadKeyValue)
            {
                newValues[index] = keyValue ?? DBNull.Value;
                ++index;
            }
            XWBaseInfoCache targetCache = GetBaseInfoCache(profileCache, baseInfoJoin.TypeName);
            IHashObject target = keyValue == null ? null : targetCache.GetRecord(keyValue);
            newValues[index] = target == null ? (object)DBNull.Value : target.GetValue<string>(baseInfoJoin.DisplayField);
            return null;
        }

        /// <summary>
        /// index starts at the first expression column and moves by one for each expression, in the
        /// order the columns were appended.
        /// </summary>
        private void BindExpressionFields(IList<XWColumnExpression> expressions, DataRow newRow, ref int index)
        {
            for (int i = 0; i < columnExpressions.Count; ++i)
            {
                int t = index++;
                XWColumnExpressionInfo columnExpressionInfo = columnExpressions[i];
                // The context reads variables from this row, so base-info columns and expression
                // columns already written to the row in this loop are visible to later
                // expressions.
                object s = expressions[i].Evaluate(newRow, numberTypeNames);
                if (s == null)
                {
                    newRow[t] = DBNull.Value;
                    continue;
                }

                // Strings are stored unchanged, with no rounding or zero check.
                if (s.GetType() == typeof(string))
                {
                    newRow[t] = s;
                    continue;
                }

                try
                {
                    // Only OverflowException is caught below, so results that Convert.ToDecimal
                    // rejects for other reasons propagate out of this method.
                    decimal decimalValue = Convert.ToDecimal(s);
                    // Example: a result of 0 with DisplayEmptyForZero set shows as an empty cell.
                    if (columnExpressionInfo.DisplayEmptyForZero == true && decimalValue.Equals(0))
                    {
                        newRow[t] = DBNull.Value;
                        continue;
                    }
                    // With a known number type the value is rounded to its Digits; for example,
                    // 3.14159 with Digits 2 is stored as NumberUtils.Round(3.14159m, 2). With no
                    // type the raw result is stored.
                    XWNumberTypeInfo numeInfo = XWNumberConfig.FindInfo(columnExpressionInfo.FieldTypeName);
                    if (numeInfo == null)
                    {
                        newRow[t] = s == null ? 0 : s;
                        continue;
                    }
                    newRow[t] = NumberUtils.Round(decimalValue, numeInfo.Digits);

                }
                catch (OverflowException)
                {
                    // 为了防止数值太大而溢出

                    newRow[t] = System.DBNull.Value;

                }

            }
        }
        #endregion

        /// <summary>
        /// 进行基本信息关联
        /// </summary>
        /// <returns></returns>
        public DataTable JoinBaseInfo()
        {
            // 创建基本信息关联后的表

            DataTable newTable = sourceTable.Clone();
            // Built from the cloned schema before any join columns exist, so it holds only source
            // columns plus custom key fields. Building it also sets LoadKeyValue on those custom
            // joins, which AppendBaseInfoColumn needs.
            IHashObject tableColumns = GetTableColumns(newTable);
            IDictionary<string, IDictionary<string, IList<XWBaseInfoJoin>>> joinBaseInfoMap = GetJoinBaseInfoMap();

            // Must run before colCount is read and before the row loop, because it may also drop
            // columns from sourceTable.
            AppendBaseInfoColumn(newTable, joinBaseInfoMap, tableColumns);
            int colCount = newTable.Columns.Count;

            // Base-information caches come from this profile cache, and a missing cache is
            // refreshed once through GetBaseInfoCache.
            XWProfileCache profileCache = XWProfileCache.Current;
            IList<XWColumnExpression> expressions = CreateExpressions();
            foreach (DataRow row in sourceTable.Rows)
            {
                // Each row's source values are copied to the front, and join values are written
                // from the first appended position onward.
                object[] newValues = new object[colCount];
                int index = sourceTable.Columns.Count;
                row.ItemArray.CopyTo(newValues, 0);
                BindBaseInfoFields(joinBaseInfoMap, profileCache, row, newValues, tableColumns, ref index);
                newTable.Rows.Add(newValues);
            }
            return newTable;
        }
        /// <summary>
        /// 绑定表达式的值到单元格
        /// </summary>
        public void BindExpressionFields(DataTable newTable)
        {
            // Both this list and the appended columns follow columnExpressions order.
            IList<XWColumnExpression> expressions = CreateExpressions();
            AppendExpressionColumns(newTable);
            for (int i = newTable.Rows.Count - 1; i >= 0; --i)
            {
                // Expression columns were appended last, so subtracting their count from the
                // column count gives the first of them. Example: 10 columns after adding 3
                // expressions gives index 7.
                int index = newTable.Columns.Count - expressions.Count;
                BindExpressionFields(expressions, newTable.Rows[i], ref index);
            }

        }
        //返回目标表的列集合,把源表的列和属性表中不存在于源表中的列，以哈希对象的方式组成目标表的列集合
        private IHashObject GetTableColumns(DataTable table)
        {
            // Source column names are stored lowercased, with the DataColumn as the value.
            IHashObject hashObject = new HashObject();
            //加入源表的列
            for (int i = 0; i < table.Columns.Count; i++)
                hashObject.Add(table.Columns[i].ColumnName.ToLower(), table.Columns[i]);
            //加入属性表而不存在于源表中的列
            foreach (XWBaseInfoJoin baseInfoJoin in baseInfoJoins)
            {
                // Custom joins whose key field is not a source column are marked LoadKeyValue and
                // registered here under that name. This keeps them past the later filters and
                // causes an extra key column to be created.
                if (baseInfoJoin.FieldType == XWFieldType.CustomBaseInfo && !hashObject.ContainsKey(baseInfoJoin.DataField))
                {
                    baseInfoJoin.LoadKeyValue = true;
                    hashObject.Add(baseInfoJoin.DataField, baseInfoJoin.DataField);
                }
            }
            return hashObject;
        }
        /// <summary>
        /// 保存查询方案时，更新基本和表达式信息关联
        /// </summary>
        /// <param name="data"></param>
        public void UpdateJoins(object data)
        {
            
            // Expects a HashObject holding TypeName, KeyField, DisplayField, FieldType and
            // CustomBaseInfo; KeyField is passed in the data field position of XWBaseInfoJoin.
            HashObject hashObject = data as HashObject;
            string typeName = hashObject.GetValue<string>("TypeName");
            string keyField = hashObject.GetValue<string>("KeyField");
            string displayField = hashObject.GetValue<string>("DisplayField");
            XWFieldType fieldType = hashObject.GetValue<XWFieldType>("FieldType");
            IHashObject customBaseInfo = hashObject.GetValue<HashObject>("CustomBaseInfo");
            // The join is added only if no existing join has the same NewDataField;
            // baseInfoJoinKeys is not updated here.
            XWBaseInfoJoin baseInfoJoin = new XWBaseInfoJoin(typeName, keyField, displayField, fieldType, customBaseInfo);
            //验证新的已存在的信息关联
            if (CheckBaseInfoJoins(baseInfoJoin.NewDataField))
                baseInfoJoins.Add(baseInfoJoin);
        }
        /// <summary>
        /// Linear search over all joins; true means the name is not yet used.
        /// </summary>
        private bool CheckBaseInfoJoins(string displayField)
        {
            foreach (XWBaseInfoJoin join in baseInfoJoins)
            {
                if (displayField.Equals(join.NewDataField))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Rebuilds columnExpressions from the "expressionInfo" entries, which are keyed by output
        /// field, then merges the "summaryFields" list into numberFields.
        /// </summary>
        public void UpdateExpressions(object data)
        {
            // 每一次修改需要重设
            columnExpressions.Clear();
            IHashObject hashObject = (data as HashObject).GetValue<HashObject>("expressionInfo");
            foreach (KeyValuePair<string, object> item in hashObject)
            {
                HashObject columnObject = item.Value as HashObject;
                string typeName = columnObject.GetValue<string>("TypeName");
                string expression = columnObject.GetValue<string>("Expression");
                bool allowSummary = columnObject.GetValue<bool>("AllowSummary");
                bool displayEmptyForZero = columnObject.GetValue<bool>("DisplayEmptyForZero");
                XWColumnExpressionInfo info = new XWColumnExpressionInfo(typeName, item.Key, expression, allowSummary, displayEmptyForZero);
                columnExpressions.Add(info);
                
                // Every expression field becomes numeric here whatever its AllowSummary, whereas
                // SetGridConfig adds only those that allow summary.
                if (!numberFields.Contains(item.Key))
                    numberFields.Add(item.Key);
            }
            object datafield = (data as HashObject)["summaryFields"];
            // The entry must be a list of strings, because LoadNumberFields casts each item.
            LoadNumberFields((IList)datafield);
            return;
        }


        /// <summary>
        /// Appends without clearing, so when both gridInfo and gridConfig supply expressions, the
        /// two sets accumulate.
        /// </summary>
        private void ConfigColumnExpression(IHashObject columnExpressions)
        {
            if (columnExpressions == null)
                return;
            foreach (KeyValuePair<string, object> item in columnExpressions)
            {
                HashObject columnObject = item.Value as HashObject;
                string typeName = columnObject.GetValue<string>("TypeName");
                string expression = columnObject.GetValue<string>("Expression");
                bool allowSummary = columnObject.GetValue<bool>("AllowSummary");
                bool displayEmptyForZero = columnObject.GetValue<bool>("DisplayEmptyForZero");
                XWColumnExpressionInfo info = new XWColumnExpressionInfo(typeName, item.Key, expression, allowSummary, displayEmptyForZero);
                ColumnExpressions.Add(info);
            }
        }
        /// <summary>
        /// 增加一个默认类型的基本信息关联定义
        /// </summary>
        private void AddBaseInfoJoin(string typeName, string dataField, string displayField)
        {
            XWBaseInfoJoin baseInfoJoin = new XWBaseInfoJoin(typeName, dataField, displayField);
            AddBaseInfoJoin(baseInfoJoin);
        }

        private void AddBaseInfoJoin(string typeName, string dataField, string displayField, XWFieldType fieldType)
        {
            XWBaseInfoJoin baseInfoJoin = new XWBaseInfoJoin(typeName, dataField, displayField, fieldType);
            AddBaseInfoJoin(baseInfoJoin);
        }
        private void AddBaseInfoJoin(string typeName, string dataField, string displayField, XWFieldType fieldType, IHashObject customBaseInfo)
        {
            XWBaseInfoJoin baseInfoJoin = new XWBaseInfoJoin(typeName, dataField, displayField, fieldType, customBaseInfo);
            AddBaseInfoJoin(baseInfoJoin);
        }
        /// <summary>
        /// 添加一个基本信息关联定义
        /// </summary>
        private void AddBaseInfoJoin(XWBaseInfoJoin baseInfoJoin)
        {
            // The first definition for each NewDataField wins; later ones with the same output
            // name are ignored.
            if (!baseInfoJoinKeys.ContainsKey(baseInfoJoin.NewDataField))
            {
                //记录需要进行关联的基本信息映射表
                baseInfoJoins.Add(baseInfoJoin);
                baseInfoJoinKeys.Add(baseInfoJoin.NewDataField, baseInfoJoin);
            }
        }

        /// <summary>
        /// Accepts names of the form "$Type$Field$Display": splitting on '$' yields an empty first
        /// part plus three more, four in total. Example: "$Unit$UnitId$Name" gives ["", "Unit",
        /// "UnitId", "Name"]. Names without a leading '$', or with a different number of parts,
        /// fail.
        /// </summary>
        private bool GetBaseInfoFromColName(string columnName, out string[] baseInfo)
        {
            baseInfo = null;
            if (columnName.Length == 0 || columnName[0] != '$')
            {
                return false;
            }
            baseInfo = columnName.Split(new char[] { '$' });
            if (baseInfo.Length != 4)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Adds each summary field once; each item is cast to string as it is read.
        /// </summary>
        public void LoadNumberFields(IList summaryFields)
        {
            foreach (string item in summaryFields)
            {
                if (!numberFields.Contains(item))
                    numberFields.Add(item);
            }
        }
        /// <summary>
        /// Returns the Number-type display fields from the type's configuration wrapped in commas,
        /// e.g. ",Price,Cost,". It returns just "," when there are none and "" for an unknown type;
        /// the wrapping lets callers test whole names with IndexOf.
        /// </summary>
        private string LoadBaseInfoNumberField(string typeName, string displayFields)
        {
            string result = ",";
            XWBaseInfoConfig info = XWSettings.FindBaseInfo(typeName);
            if (info == null)
                return "";
            IList<XWDisplayFieldInfo> fieldInfos = info.DisplayFields;
            displayFields = string.IsNullOrEmpty(displayFields) ? "" : displayFields;
            string[] arrDisplayFields = displayFields.Split(',');
            foreach (XWDisplayFieldInfo fieldInfo in fieldInfos)
            {
                if (fieldInfo.FiledType == XWFieldType.Number)
                {
                    result += fieldInfo.DataField + ",";
                }
            }
            return result;
        }
        /// <summary>
        /// Exact, case-sensitive match against each entry.
        /// </summary>
        private bool CheckNumberFieldExist(string[] arrDisplayFields, string displayField)
        {
            foreach (string field in arrDisplayFields)
            {
                if (field == displayField)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For each base-info column in the grid, unknown types and the distributing type are
        /// skipped. Custom-field joins, fixed-cache joins and display-field joins are then added in
        /// that order; since AddBaseInfoJoin keeps the first definition for each output name, the
        /// earlier ones win.
        /// </summary>
        private void SetGridInfo(IHashObject gridInfo)
        {
            bool isDistributing = gridInfo.GetValue<bool>("isDistributing");
            string distributingTypeName = gridInfo.GetValue<string>("distributingTypeName") ?? "";
            // Number types are collected first; they are later passed to every expression
            // evaluation.
            AddNumberTypeNames(gridInfo);
            //分栏作为关联过滤只用到key值，配置信息和变动信息关联时会被替换成其他信息，不需要过滤
            char[] seps = { ',', '\t' };
            IList baseInfoColumns = (IList)gridInfo["BaseInfoColumns"];

            foreach (HashObject column in baseInfoColumns)
            {
                string typeName = column.GetValue<string>("TypeName");
                string dataField = column.GetValue<string>("DataField");
                string displayFields = column.GetValue<string>("DisplayFields");

                XWBaseInfoConfig baseInfoConfig = XWSettings.FindBaseInfo(typeName);
                if (baseInfoConfig == null)
                {
                    continue;
                }
                if (isDistributing && distributingTypeName.Equals(typeName))//分栏
                {
                    continue;
                }
                //自定义类型作为其他基本信息显示字段的关联
                CustomFieldJoin(typeName, dataField, baseInfoConfig);
                //绑定基本信息中固守不变而没进行关联的值
                FixedCacheFieldJoin(typeName, dataField, baseInfoConfig);
                string numberField = LoadBaseInfoNumberField(typeName, displayFields);
                // The configured numeric fields are appended to the requested ones, so they are
                // joined even when not requested. Example: "Name,Price" plus ",Price," splits into
                // Name, Price, Price and an empty part. The empty part is skipped, and the
                // repeated Price goes to AddBaseInfoJoin, which drops it if it yields the same
                // NewDataField.
                string[] arrDisplayFields = (displayFields + numberField).Split(seps);
                //接口和XI4保存客户端的查询方案跟一个类型的基本信息进行多次关联时，显示字段有重复，不在后台匹配显示字段数量和名称
                foreach (string displayField in arrDisplayFields)
                {
                    if (string.IsNullOrEmpty(displayField.Trim()))
                        continue;

                    // The list is comma-wrapped, so only a whole field name is treated as numeric.
                    if (numberField.IndexOf("," + displayField.Trim() + ",") != -1)
                    {
                        // Numeric display fields get a Number join, so AppendBaseInfoColumn
                        // creates a decimal column for them.
                        AddBaseInfoJoin(typeName, dataField, displayField, XWFieldType.Number);
                        continue;
                    }
                    AddBaseInfoJoin(typeName, dataField, displayField);
                }
            }
        }
        /// <summary>
        /// Fixed cache fields are joined as plain text whether or not the grid requested them.
        /// </summary>
        private void FixedCacheFieldJoin(string typeName, string dataField, XWBaseInfoConfig baseInfoConfig)
        {
            foreach (string displayField in baseInfoConfig.FixedCacheField)
            {
                AddBaseInfoJoin(typeName, dataField, displayField);
            }
        }
        /// <summary>
        /// Each custom display field becomes a CustomBaseInfo join. Its CustomBaseInfo records the
        /// grid column's type and data field as TypeName and KeyField, plus the field's EditType,
        /// which GetCacheRecord uses for its two-step lookup. The join's own type is the field's
        /// TypeName, or the grid column's type when that is empty.
        /// </summary>
        private void CustomFieldJoin(string typeName, string dataField, XWBaseInfoConfig baseInfoConfig)
        {
            IHashObject customBaseInfo;
            foreach (XWDisplayFieldInfo taget in baseInfoConfig.DisplayFields)
            {
                if (taget.IsCustomField)
                {
                    customBaseInfo = new HashObject(new string[] { "TypeName", "KeyField", "EditType" }, new object[] { typeName, dataField, taget.FiledType });
                    AddBaseInfoJoin(string.IsNullOrEmpty(taget.TypeName) ? typeName : taget.TypeName, taget.DataField, taget.DisplayField, XWFieldType.CustomBaseInfo, customBaseInfo);
                }
            }
        }
        /// <summary>
        /// Reads gridInfo["NumberTypeNames"]["numberFields"]; a key that is already present keeps
        /// its first value.
        /// </summary>
        private void AddNumberTypeNames(IHashObject gridInfo)
        {
            IHashObject objNumberTypes = gridInfo.GetValue<HashObject>("NumberTypeNames");
            IDictionary<string, object> numberTypeMap = objNumberTypes.GetValue<Dictionary<string, object>>("numberFields");
            foreach (KeyValuePair<string, object> item in numberTypeMap)
            {
                if (!numberTypeNames.ContainsKey(item.Key))
                    numberTypeNames.Add(item.Key, item.Value);
            }
        }
        /// <summary>
        /// Loads ColumnsExpressions first, then adds a default join for each ColumnsVisible entry
        /// whose name parses as "$Type$Field$Display" and whose value is true.
        /// </summary>
        private void SetGridConfig(GridConfigData gridConfig)
        {
            if (gridConfig != null)
            {
                if (gridConfig.ContainsKey(cColumnsExpressionsKey))
                {
                    HashObject expresions = gridConfig[cColumnsExpressionsKey] as HashObject;
                    ConfigColumnExpression(expresions);
                }
            }
            //获取是否进行了单元格的扩展
            if (gridConfig.ColumnsVisible == null)
            {
                return;
            }
            string[] baseInfo;
            foreach (KeyValuePair<string, object> item in gridConfig.ColumnsVisible)
            {
                if (GetBaseInfoFromColName(item.Key, out baseInfo))
                {
                    // The value is unboxed as bool, so every ColumnsVisible value for a matching
                    // name must be a boolean.
                    if ((bool)item.Value)
                    {
                        //需要加入基本信息关联映射
                        AddBaseInfoJoin(baseInfo[1], baseInfo[2], baseInfo[3]);
                    }
                }
            }

        }
        /// <summary>
        /// Runs in this order: gridInfo expressions, then gridInfo joins and number types, then
        /// gridConfig expressions and visible-column joins, and finally expressions that allow
        /// summary are added to numberFields. JoinBaseInfo and BindExpressionFields read the state
        /// built here, so call this first.
        /// </summary>
        public void SetGridConfig(IHashObject gridInfo, GridConfigData gridConfig)
        {
            if (gridInfo != null)
            {
                if (gridInfo.ContainsKey("ExpressionColumnInfo"))
                {
                    IHashObject expresionsInfo = gridInfo["ExpressionColumnInfo"] as HashObject;
                    ConfigColumnExpression(expresionsInfo);
                }
                SetGridInfo(gridInfo);
            }

            if (gridConfig != null)
            {
                SetGridConfig(gridConfig);
            }
            foreach (XWColumnExpressionInfo info in columnExpressions)
            {
                if (!numberFields.Contains(info.DataField) && info.AllowSummary)
                    numberFields.Add(info.DataField);
            }
        }

        /// <summary>
        /// 获取基本信息配置中的关联到显示字段的具体值
        /// </summary>
        /// <param name="profileCache"></param>
        /// <param name="baseInfoJoin"></param>
        /// <param name="dataFieldValue"></param>
        /// <returns></returns>
        public static object GetBaseInfoDisplayFieldValue(XWProfileCache profileCache, XWBaseInfoJoin baseInfoJoin, object dataFieldValue)
        {
            // Looks up a single display value for a key without building a table. A missing type
            // cache is invalidated and fetched once more; a missing record or display field yields
            // null.
            XWBaseInfoCache baseInfoCache = null;
            object docValue;
            IHashObject baseInfo = null;
            baseInfoCache = profileCache.GetBaseInfoCache(baseInfoJoin.TypeName);
            if (baseInfoCache == null)
            {
                profileCache.InvalidateBaseInfoCache(baseInfoJoin.TypeName);
                baseInfo = profileCache.GetBaseInfoCache(baseInfoJoin.TypeName).GetRecord(dataFieldValue);
            }
            else
                baseInfo = baseInfoCache.GetRecord(dataFieldValue);
            if (baseInfo == null)
                return null;
            if (!baseInfo.TryGetValue(baseInfoJoin.DisplayField, out docValue))
            {
                docValue = null;
            }
            return docValue;
        }
        public static XWBaseInfoCache GetBaseInfoCache(XWProfileCache profileCache, string typeName)
        {
            // When the cache is absent, the type is invalidated and the cache is fetched once
            // more, and that second result is returned as it is.
            XWBaseInfoCache cache = profileCache.GetBaseInfoCache(typeName);
            if (cache == null)
            {
                profileCache.InvalidateBaseInfoCache(typeName);
                cache = profileCache.GetBaseInfoCache(typeName);
            }
            return cache;
        }

    }
}
