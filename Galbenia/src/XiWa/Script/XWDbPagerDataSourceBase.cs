/*
 * Serves paged grid data that has base-info display columns joined in, expression columns bound,
 * optional rounding of number columns, and grouping into expanded, collapsed, tree or
 * base-info-filtered views. InternalDoQuery runs the base query, rounds configured fields, joins
 * base-info columns through XWPagerDataSourceHelper and binds expression columns. Client commands
 * reach SetState, either directly or through the "State" entry given to DoGridConfig, and load
 * grouping settings into shared fields such as baseInfoJoin, groupField, groupType, numberFields
 * and groupingState. GetQueryData then returns the table for groupingState. Grouped tables are
 * built lazily from the base query and cached per session under keys derived from PagerId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Galbenia.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.Script.UI;
using Galbenia.XiWa.Script.Internal;

namespace Galbenia.XiWa.Script {
    /// <summary>
    /// 西娃数据源基类
    /// </summary>
    [Serializable]
    public abstract class XWDbPagerDataSourceBase : DbPagerDataSourceBase, IPagerDataState,
        IPagerDataSourceGridConfig, IPagerDataInternalSummary {
        /// <summary>
        /// Query parameter keys read by SetQueryParams. A supplied grouping state is honoured only
        /// when the distributing flag is also present and true.
        /// </summary>
        private const string STR_GroupingState = "groupingState";

        private const string STR_IsDistributing = "isDistributing";

        /// <summary>
        /// Column added to collapsed tree tables. AppendChild and RowExpand write 1 for a node
        /// whose children are shown, and RowNoExpand writes 0 for a collapsed node. Child rows
        /// start with no value, and RowExpand treats that as not collapsed.
        /// </summary>
        private const string STR_IsExpanded = "isexpanded";

        /// <summary>
        /// Prefixed to GroupCollapseTableKey to form the session key of the source copy kept by
        /// GetSourceDataTable, which keeps every tree row while the visible collapsed table loses
        /// rows.
        /// </summary>
        private const string STRING_PREFIX = "Source_";

        /// <summary>
        /// Column name loaded from "SonNumField". In each group row CalcNumberFieldTotal sets it to
        /// 0, then Group overwrites it with the base-info cache record's value when one exists.
        /// </summary>
        private string sonNumField = null;

        protected const string STR_ProcedureName = "ProcedureName";

        /// <summary>
        /// 存储过程名称
        /// </summary>
        private string procedureName;

        /// <summary>
        /// BaseInfo groups rows by hierarchical key prefix, and Date groups them by the date ranges
        /// in dateList. LoadStateData replaces this value from the command payload.
        /// </summary>
        private GroupType groupType = GroupType.BaseInfo;

        /// <summary>
        /// 显示的西娃连接信息集合
        /// </summary>
        private IList<XWBaseInfoJoin> baseInfoJoins = new List<XWBaseInfoJoin>();

        /// <summary>
        /// 动态列表达式集合
        /// </summary>
        private IList<XWColumnExpressionInfo> columnExpressions = new List<XWColumnExpressionInfo>();

        /// <summary>
        /// 配置表Code映射关系
        /// </summary>
        private XWBaseInfoJoin baseInfoJoin = new XWBaseInfoJoin();

        /// <summary>
        /// 原始表列数
        /// </summary>
        private int tableColumnCount = 0;

        /// <summary>
        /// 创建分页数据源辅助对象
        /// </summary>
        private XWPagerDataSourceHelper CreatePagerHelper() {
            // A new helper is created on each use and given the join list, summary field list,
            // expression list and number type names held by this instance.
            return new XWPagerDataSourceHelper(this.baseInfoJoins, this.numberFields, this.columnExpressions,
                this.numberTypeNames);
        }


        /// <summary>
        /// 构造方法
        /// </summary>
        public XWDbPagerDataSourceBase(string connectionString) : base(connectionString) {
        }

        /// <summary>
        /// 存储过程名称
        /// </summary>
        protected string ProcedureName {
            get { return this.procedureName; }
            set { this.procedureName = value; }
        }

        /// <summary>
        /// 原始表列数
        /// </summary>
        public int TableColumnCount {
            get { return this.tableColumnCount; }
        }


        /// <summary>
        /// 树型表达对象 - 是否显示树
        /// </summary>
        private bool isUseTree = false;

        /// <summary>
        /// 数据类型信息
        /// </summary>
        private IDictionary<string, object> numberTypeNames = new Dictionary<string, object>();

        /// <summary>
        /// 缓存分组初始化参数
        /// </summary>
        private object gridStateParams = null;

        /// <summary>
        /// 汇总字段集合
        /// </summary>
        private IList<string> numberFields = new List<string>();

        /// <summary>
        /// 汇总计算表达式
        /// </summary>
        private IHashObject summaryExpression = new HashObject();

        /// <summary>
        /// 若开启西娃三，需要按数据表格融合的配置，对数据源中含normalize属性的列进行按normalizeFormatString的格式融合。
        /// </summary>
        private IList<string> xwNumberDataFieldsForRound = new List<string>();

        /// <summary>
        /// 若开启西娃三，树展开/折叠方式
        /// </summary>
        private bool clientEnableTreeExpand = false;

        /// <summary>
        /// 分组展开Table的Session缓存的Key
        /// </summary>
        internal string GroupExpandTableKey {
            // Each key is PagerId plus a fixed suffix, so several pagers in one session keep
            // separate grouped tables.
            get { return string.Format("{0}_groupExpand", this.PagerId); }
        }

        /// <summary>
        /// 分组折叠Table的Session缓存的Key
        /// </summary>
        internal string GroupCollapseTableKey {
            // The collapsed table always gets its own suffix.
            get { return string.Format("{0}_groupCollapse", this.PagerId); }
        }

        /// <summary>
        /// 配置表过滤的Session缓存的Key
        /// </summary>
        internal string BaseInfoFilterTableKey {
            get { return string.Format("{0}_BaseInfoFilter", this.PagerId); }
        }

        /// <summary>
        /// 西娃连接信息
        /// </summary>
        internal IList<XWBaseInfoJoin> BaseInfoJoins {
            get { return this.baseInfoJoins; }
        }

        /// <summary>
        /// 西娃数据连接表达式
        /// </summary>
        internal IList<XWColumnExpressionInfo> ColumnExpressions {
            get { return this.columnExpressions; }
        }

        /// <summary>
        /// 分组状态
        /// </summary>
        public GroupingState GroupingState {
            get { return this.groupingState; }
            set { this.groupingState = value; }
        }
        /// <summary>
        /// 重载方法，设置查询参数
        /// </summary>
        public override void SetQueryParams(IHashObject queryParams) {
            // Reporting mode leaves grouping untouched. Otherwise every call first resets the
            // state to the default last set by SetState. Example: {isDistributing:false,
            // groupingState:Collapse} still yields the default state.
            base.SetQueryParams(queryParams);
            if (!IsReporting) {
                ///根据独立数据源当前状态的默认参数设置分组状态
                this.groupingState = this.defaultGroupingState;

                bool isDistributing = false;//是否是分布状态

                if (queryParams.ContainsKey(XWDbPagerDataSourceBase.STR_IsDistributing) &&
                    queryParams.GetValue<bool>(XWDbPagerDataSourceBase.STR_IsDistributing)) {
                    isDistributing = true;
                }

                if (isDistributing && queryParams.ContainsKey(XWDbPagerDataSourceBase.STR_GroupingState)) {
                    this.groupingState = queryParams.GetValue<GroupingState>(XWDbPagerDataSourceBase.STR_GroupingState);
                }
            }

        }

        /// <summary>
        /// 若开启西娃三，需要按数据表格融合的配置，对数据源中含normalize属性的列进行按normalizeFormatString的格式融合。
        /// </summary>
        /// <param name="dataFieldList">需要融合的列dataField集合</param>
        public void SetXWNumberDataFieldsForRound(IList<string> dataFieldList) {
            // A null or empty list returns early and keeps the previous fields. Otherwise the list
            // is replaced and duplicates are dropped in first-seen order, so ["a","b","a"] stores
            // ["a","b"].
            if (dataFieldList == null || dataFieldList.Count == 0) return;
            this.xwNumberDataFieldsForRound.Clear();
            foreach (string dataField in dataFieldList) {
                if (this.xwNumberDataFieldsForRound.Contains(dataField)) {
                } else this.xwNumberDataFieldsForRound.Add(dataField);
            }
        }

        /// <summary>
        /// 重载方法，执行数据查询与格式化
        /// </summary>
        protected internal override DataTable InternalDoQuery(DbHelper dbHelper) {
            // The order matters. Rounding happens before DoBeforeJoin, so an override sees rounded
            // values. TableColumnCount counts the columns of the table the hook returns, before
            // the join adds display columns. DoAfterJoin runs on the joined table before
            // expression fields are bound.
            DataTable originDataTable = base.InternalDoQuery(dbHelper);

            // Rounding runs only when the global setting is on and SetXWNumberDataFieldsForRound
            // has supplied at least one field.
            if (XWSettings.XWDbPagerDataSourceRound && this.xwNumberDataFieldsForRound.Count > 0) {
                originDataTable = GetRoundProcessedTable(originDataTable);
            }

            originDataTable = this.DoBeforeJoin(dbHelper, originDataTable);

            this.tableColumnCount = originDataTable.Columns.Count;
            XWPagerDataSourceHelper helper = CreatePagerHelper();
            helper.SourceTable = originDataTable;
            DataTable dataTable = helper.JoinBaseInfo();

            this.DoAfterJoin(dbHelper, dataTable);
            helper.BindExpressionFields(dataTable);
            return dataTable;
        }

        /// <summary>
        /// Builds a table with the same schema and copies every row column by column, leaving the
        /// input table unchanged. In each copy, a configured field is rounded only if the column
        /// exists and numberTypeNames holds a non-null type name for it. Any other field keeps its
        /// original value.
        /// </summary>
        private DataTable GetRoundProcessedTable(DataTable table) {
            DataTable dataTable = table.Clone();
            DataRow newDataRow;
            object value, typeObj;
            foreach (DataRow row in table.Rows) {
                newDataRow = dataTable.NewRow();
                this.CopyRow(row, newDataRow, table);

                foreach (string dataField in this.xwNumberDataFieldsForRound) {
                    if (!table.Columns.Contains(dataField)) continue;

                    value = row[dataField];

                    if (!this.numberTypeNames.TryGetValue(dataField, out typeObj)) continue;
                    if (typeObj == null) continue;

                    newDataRow[dataField] = this.FormatDecimalValue(row[dataField], typeObj.ToString());
                }

                dataTable.Rows.Add(newDataRow);
            }

            return dataTable;
        }

        /// <summary>
        /// DBNull passes through unchanged. Any other value goes through Convert.ToDecimal, which
        /// throws for text that is not a number. The result is rounded to the registered Digits
        /// only when typeName exists in XWNumberConfig.NumberTypes, so an unknown type gives the
        /// unrounded decimal.
        /// </summary>
        private object FormatDecimalValue(object value, string typeName) {
            if (value == System.DBNull.Value) return value;

            decimal @decimal = Convert.ToDecimal(value);
            XWNumberTypeInfo xwNumberTypeInfo;
            if (XWNumberConfig.NumberTypes.TryGetValue(typeName, out xwNumberTypeInfo)) {
                @decimal = Galbenia.Common.NumberUtils.Round(@decimal, xwNumberTypeInfo.Digits);
            }

            return @decimal;
        }


        private void CopyRow(DataRow sourceRow, DataRow desRow, DataTable table) {
            foreach (DataColumn column in table.Columns) {
                desRow[column.ColumnName] = sourceRow[column.ColumnName];
            }
        }

        /// <summary>
        /// Applies the same per-field number type to summary totals. A field with no entry, a null
        /// type name or an unregistered type falls back to the base behaviour.
        /// </summary>
        protected override decimal DoGetValueForSummary(string dataField, decimal value) {
            object typeObj;
            if (numberTypeNames.TryGetValue(dataField, out typeObj)) {
                if (typeObj == null) return base.DoGetValueForSummary(dataField, value);
                string typeName = typeObj.ToString();

                XWNumberTypeInfo xwNumberTypeInfo;
                if (XWNumberConfig.NumberTypes.TryGetValue(typeName, out xwNumberTypeInfo)) {
                    return Galbenia.Common.NumberUtils.Round(value, xwNumberTypeInfo.Digits);
                }
            }
            return base.DoGetValueForSummary(dataField, value);
        }

        /// <summary>
        /// Override hook that may return a different table. Its column count becomes
        /// TableColumnCount, and it is what gets joined.
        /// </summary>
        protected virtual DataTable DoBeforeJoin(DbHelper dbHelper, DataTable table) {
            return table;
        }

        /// <summary>
        /// Hook that changes the joined table in place before expression fields are bound to it.
        /// </summary>
        protected virtual void DoAfterJoin(DbHelper dbHelper, DataTable table) {
        }

        /// <summary>
        /// 用户自定义数据排序
        /// </summary>
        private string defaultOrderField;


        /// <summary>
        /// 重载方法，返回查询数据视图排序字段
        /// </summary>
        protected internal override string GetQueryViewSort() {
            // The remembered order field is used only while cached query data exists and contains
            // that column. Otherwise it is reset to empty, so a field name that no longer matches
            // any column is not offered again.
            if (QueryCache != null && QueryCache.Columns.Contains(this.defaultOrderField)) return this.defaultOrderField ?? string.Empty;
            else {
                this.defaultOrderField = String.Empty;
                return this.defaultOrderField;
            }
        }

        /// <summary>
        /// 更新显示数据
        /// </summary>
        private void UpdateGroup(object data) {
            // Removing the cached expanded table makes the next GroupExpandTable read rebuild it
            // with the settings just loaded.
            this.groupingState = GroupingState.Expand;
            this.LoadStateData(data);
            this.CheckRemoveGroupExpandTable();
        }

        /// <summary>
        /// 折叠分组
        /// </summary>
        private void CollapseGroup(object data) {
            // Both cached grouped tables are dropped, so the collapsed table is rebuilt from the
            // new settings.
            this.groupingState = GroupingState.Collapse;
            LoadStateData(data);
            this.CheckRemoveGroupExpandTable();
            this.CheckRemoveGroupCollapseTable();
        }

        /// <summary>
        /// 展开或折叠分组树节点
        /// </summary>
        /// <param name="data">树节点展开信息</param>
        private void CollapseGroupExpand(object data) {
            // Expands or collapses one tree node, identified by "PId", in the cached collapsed
            // table. The source copy is used to restore rows and to remember collapsed nodes. The
            // exception fires only when neither table is in the session.
            IHashObject dataObj = (IHashObject)data;

            IHashObject treeInfo = (IHashObject)dataObj["TreeExpandInfo"];
            this.clientEnableTreeExpand = treeInfo.GetValue<bool>("EnableTreeExpand");
            DataTable dataTable = Galbenia.Web.Script.SessionCacheManager.Get(this.SessionID, this.GroupCollapseTableKey) as DataTable;
            DataTable sourceDataTable = this.GetSourceDataTable();
            if (dataTable == null && sourceDataTable == null) throw new Exception("会话超时，查询失败。请刷新该页，或重新登录。");

            string pid = treeInfo.GetValue<string>("PId");
            bool isExpand = treeInfo.GetValue<bool>("isExpand");

            this.baseInfoJoin.TypeName = dataObj.GetValue<string>("TypeName");
            this.baseInfoJoin.DataField = dataObj.GetValue<string>("DataField");
            this.baseInfoJoin.ExpandDataField = dataObj.GetValue<string>("ExpandDataField");

            if (isExpand) {
                RowExpand(dataTable, sourceDataTable, pid);
            }
            else {
                RowNoExpand(dataTable, sourceDataTable, pid);
            }

            // Replaces the session entry with the edited table, so later reads and sorts see the
            // new expand state.
            this.CheckRemoveGroupCollapseTable();
            Galbenia.Web.Script.SessionCacheManager.Add(this.SessionID, this.GroupCollapseTableKey,
                dataTable);
            this.hasGroupCollapseTable = true;
        }
        /// <summary>
        /// 移除Session中旧缓存信息
        /// </summary>
        public void RemoveOldSession() {
            // Removes only the prefixed source copy. The visible collapsed table and
            // hasSourceGroupCollapseTable are left as they are.
            Galbenia.Web.Script.SessionCacheManager.Remove(this.SessionID,
                XWDbPagerDataSourceBase.STRING_PREFIX + this.GroupCollapseTableKey);
        }

        /// <summary>
        /// Returns the prefixed copy. On first use it copies the current collapsed table: Clone
        /// copies the schema, and adding each ItemArray copies the values. It stores the copy and
        /// sets the flag, so later edits to the visible table do not change it. It returns null
        /// when neither table is cached.
        /// </summary>
        private DataTable GetSourceDataTable() {
            DataTable sourceDataTable = Galbenia.Web.Script.SessionCacheManager.Get(this.SessionID,
                XWDbPagerDataSourceBase.STRING_PREFIX + this.GroupCollapseTableKey) as DataTable;
            DataTable dataTable = Galbenia.Web.Script.SessionCacheManager.Get(this.SessionID, this.GroupCollapseTableKey) as DataTable;

            if (sourceDataTable == null && dataTable != null) {
                sourceDataTable = dataTable.Clone();
                foreach (DataRow row in dataTable.Rows) {
                    sourceDataTable.Rows.Add(row.ItemArray);
                }
                Galbenia.Web.Script.SessionCacheManager.Add(this.SessionID,
                    XWDbPagerDataSourceBase.STRING_PREFIX + this.GroupCollapseTableKey, sourceDataTable);
                this.hasSourceGroupCollapseTable = true;
            }
            return sourceDataTable;
        }

        /// <summary>
        /// Collapses the node by keeping its own row and deleting the rows below it from the
        /// visible table. ExpandDataField is used only when it is set and the client enabled tree
        /// expansion. Example: pid "01" over rows "01","0101","0102" keeps "01" marked 0 and
        /// deletes the other two.
        /// </summary>
        private void RowNoExpand(DataTable dataTable, DataTable sourceDataTable, string pid) {
            DataView dataView = dataTable.DefaultView;
            string dataField = string.IsNullOrEmpty(this.baseInfoJoin.ExpandDataField) ||
                               !this.clientEnableTreeExpand
                ? this.baseInfoJoin.DataField
                : this.baseInfoJoin.ExpandDataField;
            string format;

            if (!string.IsNullOrEmpty(pid)) {
                // LIKE with a trailing % matches the node and every descendant whose key starts
                // with pid.
                dataView.RowFilter = string.Format("{0} like '{1}%'", dataField, pid);
            }
            else {
                format = string.IsNullOrEmpty(pid) ? "{0} = '{1}' or {0} is null" : "{0} = '{1}'";
                dataView.RowFilter = string.Format(format, dataField, pid);
            }

            if (dataView.Count > 0) {
                dataView[0][XWDbPagerDataSourceBase.STR_IsExpanded] = 0;
            }

            // The source copy is marked collapsed as well, so a later RowExpand of an ancestor
            // skips this node's subtree.
            int rowIndex = this.FindRowIndex(sourceDataTable, pid, dataField);
            if (rowIndex > -1) {
                sourceDataTable.Rows[rowIndex][XWDbPagerDataSourceBase.STR_IsExpanded] = 0;
            }

            // Deleting a row of the view deletes it from the table. Going from the end down to
            // index 1 keeps the remaining indexes valid and spares the first row, which is the
            // node itself.
            for (int i = dataView.Count - 1; i > 0; i--) {
                dataView.Delete(i);
            }
            dataView.RowFilter = "";
        }

        /// <summary>
        /// Marks the node expanded in both tables, then walks the source copy after the node and
        /// inserts each following row right after the last inserted one. It stops at the first row
        /// whose key is not longer than the node's, which ends the subtree because keys are sorted
        /// ascending. Example: node "01", then "0101"(0), "010101", "0102", "02" gives inserts
        /// 0101, skips 010101, inserts 0102, stops at 02.
        /// </summary>
        private void RowExpand(DataTable dataTable, DataTable sourceDataTable, string pid) {
            string dataField = string.IsNullOrEmpty(this.baseInfoJoin.ExpandDataField) ||
                               !this.clientEnableTreeExpand
                ? this.baseInfoJoin.DataField
                : this.baseInfoJoin.ExpandDataField;
            int dataTableIndex = this.FindRowIndex(dataTable, pid, dataField);
            int sourceIndex = this.FindRowIndex(sourceDataTable, pid, dataField);
            DataRow sourceTableRow = sourceDataTable.Rows[sourceIndex];
            sourceTableRow[XWDbPagerDataSourceBase.STR_IsExpanded] = 1;
            dataTable.Rows[dataTableIndex][XWDbPagerDataSourceBase.STR_IsExpanded] = 1;
            int length = sourceTableRow[dataField].ToString().Length;
            string collapsedKey = "";

            for (int i = sourceIndex + 1; i < sourceDataTable.Rows.Count; i++) {
                int sourceDataLength = sourceDataTable.Rows[i][dataField].ToString().Length;
                DataRow row;
                // A node with an empty key has as children only the following rows whose key is
                // also empty, and the walk ends at the first non-empty key.
                if (length == 0) {
                    if (sourceDataLength == 0) {
                        if (sourceDataTable.Rows[i][dataField].ToString() == "") {
                            row = dataTable.NewRow();
                            row.ItemArray = sourceDataTable.Rows[i].ItemArray;
                            dataTable.Rows.InsertAt(row, ++dataTableIndex);

                            if ("0".Equals(sourceDataTable.Rows[i][XWDbPagerDataSourceBase.STR_IsExpanded].ToString())) {
                                collapsedKey = sourceDataTable.Rows[i][dataField].ToString();
                            }
                            continue;
                        }
                    }
                    else
                        return;
                }
                else {
                    if (sourceDataLength > length) {
                        // collapsedKey holds the key of the last inserted row that is still collapsed. Its
                        // descendants are skipped so the collapsed subtrees stay hidden.
                        if (!string.IsNullOrEmpty(collapsedKey) && sourceDataTable.Rows[i][dataField].ToString().StartsWith(collapsedKey)) {
                            continue;
                        }

                        row = dataTable.NewRow();
                        row.ItemArray = sourceDataTable.Rows[i].ItemArray;
                        dataTable.Rows.InsertAt(row, ++dataTableIndex);
                        if ("0".Equals(sourceDataTable.Rows[i][XWDbPagerDataSourceBase.STR_IsExpanded].ToString())) {
                            collapsedKey = sourceDataTable.Rows[i][dataField].ToString();
                        }
                    }
                    else {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the index of the first row whose cell equals pid under object.Equals, so the
        /// cell must hold an equal string. A null pid matches the first DBNull cell. It returns -1
        /// when nothing matches.
        /// </summary>
        private int FindRowIndex(DataTable dataTable, string pid, string columnName) {
            for (int i = 0; i < dataTable.Rows.Count; i++) {
                object columnValue = dataTable.Rows[i][columnName];
                if ((columnValue != null && Equals(columnValue, pid)) ||
                       (pid == null && columnValue == System.DBNull.Value)) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 加载分组数据
        /// </summary>
        private void LoadStateData(object data) {
            // Copies the payload's grouping settings into shared fields that DoGroup and the
            // display methods read later. For base-info grouping the type must be registered, or
            // an exception is thrown. A RootLayerIdLength of 0 falls back to the configured
            // length.
            XWPagerDataSourceHelper helper = CreatePagerHelper();
            IHashObject stateData = (IHashObject)data;
            // Grid settings from the payload are applied without a GridConfigData.
            if (stateData["GridInfo"] != null) helper.SetGridConfig(
                        stateData.GetValue<HashObject>("GridInfo"), null);
            this.baseInfoJoin.TypeName = stateData.GetValue<string>("TypeName");
            this.baseInfoJoin.DataField = stateData.GetValue<string>("DataField");
            this.baseInfoJoin.ExpandDataField = stateData.GetValue<string>("ExpandDataField");
            this.baseInfoJoin.IsCustomFieldGrouping = stateData.GetValue<bool>("IsCustomFieldGrouping");
            this.sonNumField = stateData.GetValue<string>("SonNumField");
            this.groupType = stateData.GetValue<GroupType>("GroupType");
            this.summaryExpression = stateData.GetValue<HashObject>("SummaryExpression");
            IHashObject treeInfo = stateData.GetValue<IHashObject>("TreeExpandInfo");
            if (treeInfo != null)
                this.isUseTree = treeInfo.GetValue<bool>("isUseTree");

            XWBaseInfoConfig baseInfo;
            if (this.groupType == GroupType.BaseInfo) {
                baseInfo = XWSettings.FindBaseInfo(baseInfoJoin.TypeName);
                if (baseInfo == null)
                    throw new Exception(baseInfoJoin.TypeName + "作为缓存基本信息未注册!");
                this.baseInfoJoin.DisplayField = baseInfo.DisplayField;
                // groupField names the column that shows the group label. Custom grouping uses
                // DataField itself. Otherwise it is the joined display column, so DataField "dept"
                // with DisplayField "name" gives "dept_name".
                this.groupField = this.baseInfoJoin.DataField;
                if (!this.baseInfoJoin.IsCustomFieldGrouping)
                    this.groupField = this.baseInfoJoin.DataField + "_" + baseInfo.DisplayField;
                this.baseInfoJoin.RootLayerIdLength = stateData.GetValue<int>("RootLayerIdLength");
                if (this.baseInfoJoin.RootLayerIdLength == 0)
                    this.baseInfoJoin.RootLayerIdLength = baseInfo.RootLayerIdLength;
                this.baseInfoJoin.GroupLayer = stateData.GetValue<int>("GroupLayer");
                this.baseInfoJoin.LayerGrowthLength = baseInfo.LayerGrowthLength;

            }
            else {
                // Date grouping takes its ranges and its date column from the payload instead of
                // base-info settings.
                this.dateList = stateData.GetValue<IList>("DateList");
                this.groupField = stateData.GetValue<string>("DataField");
            }

            object numberFields = (data as HashObject).GetValue<object>("SummaryFields");
            helper.LoadNumberFields((IList)numberFields);
        }

        /// <summary>
        /// 取消分组
        /// </summary>
        private void CancelGroup(object data) {
            // Drops the expanded table and the source copy and turns tree mode off. State None
            // makes GetQueryData fall back to the base query.
            this.CheckRemoveGroupExpandTable();
            this.CheckRemoveSourceGroupCollapseTable();
            this.isUseTree = false;
            this.groupingState = GroupingState.None;
        }

        //节点过滤
        private object[] baseInfoFilterValues;

        /// <summary>
        /// Reads the base-info type, key field and filter values. It drops any cached filter table,
        /// so BaseInfoFilterTable rebuilds it from these values on the next read.
        /// </summary>
        private void BaseInfoFilter(object data) {
            HashObject baseInfoObj = data as HashObject;
            this.baseInfoJoin.TypeName = baseInfoObj.GetValue<string>("TypeName");
            this.baseInfoJoin.DataField = baseInfoObj.GetValue<string>("KeyField");
            this.baseInfoJoin.ExpandDataField = baseInfoObj.GetValue<string>("ExpandDataField");
            this.baseInfoFilterValues = baseInfoObj.GetValue<object[]>("KeyValues");

            if (SessionCacheManager.Get(this.SessionID, this.BaseInfoFilterTableKey) != null)
                SessionCacheManager.Remove(this.SessionID, this.BaseInfoFilterTableKey);
            this.groupingState = GroupingState.BaseInfoFilter;
        }

        /// <summary>
        /// Dispatches a client command. defaultGroupingState is read before the switch on every
        /// call, including unknown commands, which change nothing else. Changing joins or
        /// expressions alters the columns, so every cached grouped table is invalidated.
        /// "CancelCollapse" is handled exactly like "CancelGroup".
        /// </summary>
        protected internal void SetState(object state) {
            XWPagerDataSourceHelper helper = CreatePagerHelper();
            IHashObject optstate = (IHashObject)state;
            string command = optstate.GetValue<string>("Command");
            object data = optstate.GetValue<object>("Data");
            this.defaultGroupingState =
                optstate.GetValue<GroupingState>("DefaultXWGirdState");
            switch (command) {
                case "UpdateJoins":
                    helper.UpdateJoins(data);
                    this.InvalidateCache();
                    break;
                case "UpdateExpressions":
                    helper.UpdateExpressions(data);
                    this.InvalidateCache();
                    break;
                case "UpdateGroup":
                    this.UpdateGroup(data);
                    break;
                case "CancelGroup":
                    CancelGroup(data);
                    break;
                case "CollapseGroup":
                    CollapseGroup(data);
                    break;
                case "CancelCollapse":
                    CancelGroup(data);
                    break;
                case "CollapseGroupExpand":
                    CollapseGroupExpand(data);
                    break;
                case "BaseInfoFilter":
                    BaseInfoFilter(data);
                    break;
            }
        }

        /// <summary>
        /// Explicit interface entry that forwards to the protected SetState.
        /// </summary>
        void IPagerDataState.SetState(object state) {
            this.SetState(state);
        }


        /// <summary>
        /// Remembers the default order field and applies the grid settings. When a "State" is
        /// present it is replayed through SetState first, and InitNumberFields runs afterwards, so
        /// the summary items reflect the expression list as it stands once the state is applied.
        /// </summary>
        void IPagerDataSourceGridConfig.DoGridConfig(IHashObject gridInfo, GridConfigData gridConfig) {
            XWPagerDataSourceHelper helper = CreatePagerHelper();
            this.defaultOrderField = gridInfo.GetValue<string>("defaultOrderField");
            this.gridStateParams = gridInfo.GetValue<IHashObject>("State");

            helper.SetGridConfig(gridInfo, gridConfig);

            if (this.gridStateParams != null) {
                this.SetState(this.gridStateParams);
                this.InitNumberFields();
            }
        }

        /// <summary>
        /// Adds the data field of every summary item, lowercased, to numberFields. Fields already
        /// in the list are not added again, and existing entries are kept.
        /// </summary>
        private void InitNumberFields() {
            SummaryItemCollection items = new SummaryItemCollection();
            this.AddSummaryItems(items);
            string dataField;
            foreach (SummaryItem item in (List<SummaryItem>)items) {
                dataField = item.DataField.ToLower();
                if (!numberFields.Contains(dataField))
                    numberFields.Add(dataField);
            }
        }

        #region 排序

        /// <summary>
        /// Finds the detail rows of a group. Group and GroupByDate number each group's detail rows
        /// one below its total row, so a total with sortno 4 collects rows with sortno 3. Each
        /// detail row is wrapped with the group's sort direction and column type.
        /// </summary>
        private void SetChildRow(DataTable table, string dataField, MySortType type) {
            DataRow[] rows = table.Select(string.Format("sortno={0}", (type.SortNo - 1).ToString()));
            MySortType m;
            foreach (DataRow row in rows) {
                m = new MySortType();
                m.Ascending = type.Ascending;
                m.DataField = row[dataField];
                m.dataType = type.dataType;
                m.SortNo = type.SortNo - 1;
                foreach (DataColumn t in row.Table.Columns)
                    m.Row.Add(t.ColumnName, row[t.ColumnName]);
                type.ChildRow.Add(m);
            }
        }

        /// <summary>
        /// Reorders a grouped table in place using only the first order. Even sortno rows are group
        /// totals. Odd rows are reached through SetChildRow. Rows with no sortno are tree children
        /// from AppendChild and are attached to the preceding total. Example: sortno 1,1,2,3,4
        /// gives groups {2: two details} and {4: one detail}.
        /// </summary>
        private void SetGroupOrders(DataOrder[] orders, DataTable table) {
            ArrayList mlist = new ArrayList();
            DataOrder order = orders[0];
            Type dataType = table.Columns[order.DataField].DataType;
            MySortType mysortType;
            Dictionary<MySortType, List<object[]>> treeRows = new Dictionary<MySortType, List<object[]>>();
            MySortType lastType = null;
            int rowSortNo;
            foreach (DataRow row in table.Rows) {
                // Tree child rows carry no sort number and are kept after their group row.
                if (!int.TryParse(row["sortno"].ToString(), out rowSortNo)) {
                    if (lastType != null) treeRows[lastType].Add(row.ItemArray);
                    continue;
                }
                if (rowSortNo % 2 == 0) {
                    mysortType = new MySortType();
                    mysortType.dataType = dataType;
                    mysortType.Ascending = order.Ascending;
                    mysortType.SortNo = int.Parse(row["sortno"].ToString());
                    mysortType.DataField = row[order.DataField].ToString();
                    SetChildRow(table, order.DataField, mysortType);
                    foreach (DataColumn column in table.Columns)
                        mysortType.Row.Add(column.ColumnName, row[column.ColumnName]);
                    mlist.Add(mysortType);
                    treeRows[mysortType] = new List<object[]>();
                    lastType = mysortType;
                }
            }

            // Groups are sorted by their value in the order column, using the column's data type
            // and direction. The table is then rebuilt group by group: sorted details first, then
            // the total row, then the tree children in their original order.
            IComparer myComparer = new Reverser(order.Ascending, dataType);
            mlist.Sort(myComparer);
            table.Rows.Clear();
            DataRow dataRow, dataRowPare;
            foreach (MySortType mType in mlist) {
                mType.ChildSort();
                foreach (MySortType childType in mType.ChildRow) {
                    dataRow = table.NewRow();
                    foreach (DataColumn column in table.Columns)
                        dataRow[column.ColumnName] = childType.Row[column.ColumnName];
                    table.Rows.Add(dataRow);
                }
                dataRowPare = table.NewRow();
                foreach (DataColumn column in table.Columns) {
                    dataRowPare[column.ColumnName] = mType.Row[column.ColumnName];
                }
                table.Rows.Add(dataRowPare);
                List<object[]> children;
                if (treeRows.TryGetValue(mType, out children))
                    foreach (object[] values in children) table.Rows.Add(values);
            }
        }

        #endregion

        protected internal override System.Data.DataTable GetQueryData() {
            return this.GetQueryData(this.groupingState);
        }

        /// <summary>
        /// Expand and Collapse return the cached grouped tables, and BaseInfoFilter returns the
        /// filtered rows. Each is built on the first read after its cache entry was removed. Any
        /// other state returns the base query data.
        /// </summary>
        protected internal System.Data.DataTable GetQueryData(GroupingState state) {
            switch (state) {
                case GroupingState.Expand:
                    return this.GroupExpandTable;
                case GroupingState.Collapse:
                    return this.GroupCollapseTable;
                case GroupingState.BaseInfoFilter:
                    return this.BaseInfoFilterTable;
                default:
                    return base.GetQueryData();
            }
        }


        /// <summary>
        /// Only the collapsed state totals its group rows. Every other state, Expand included,
        /// totals the base query rows, which contain no subtotal rows.
        /// </summary>
        protected internal override DataTable GetQueryDataForSummary() {
            switch (this.groupingState) {
                case GroupingState.Collapse:
                    return this.GetGroupCollapseTable();
                default:
                    return base.GetQueryData();
            }
        }

        /// <summary>
        /// When tree children were appended, only rows at the group level are kept. Group rows
        /// carry rowlevel GroupLayer and children carry GroupLayer + 1, so with GroupLayer 2 only
        /// rowlevel 2 rows are counted. The filter is cleared afterwards so the cached table's view
        /// is not left filtered.
        /// </summary>
        private DataTable GetGroupCollapseTable() {
            DataTable answer = this.GroupCollapseTable;
            if (answer == null || !XWSettings.UseXiWa3 || !this.isUseTree || this.groupType == GroupType.Date)
                return answer;
            DataTable dataTable = answer.Clone();
            DataView dataView = answer.DefaultView;
            dataView.RowFilter = string.Format("rowlevel='{0}'", this.baseInfoJoin.GroupLayer);
            dataTable = dataView.ToTable();
            dataView.RowFilter = "";
            return dataTable;
        }

        /// <summary>
        /// The first order's field is remembered for GetQueryViewSort. Ungrouped data is sorted by
        /// the base class. Expanded and collapsed tables are reordered in place, and the filtered
        /// state gets no sorting.
        /// </summary>
        public override void SetOrders(DataOrder[] orders) {
            if (orders != null && orders.Length > 0) this.defaultOrderField = orders[0].DataField;

            if (this.groupingState == GroupingState.None) base.SetOrders(orders);
            else if (this.groupingState == GroupingState.Expand) this.SetGroupOrders(orders, this.GroupExpandTable);
            else if (this.groupingState == GroupingState.Collapse) this.SetGroupOrders(orders, this.GroupCollapseTable);
        }

        /// <summary>
        /// Besides the base cache, drops the expanded and collapsed tables when flagged and always
        /// drops the base-info filter table.
        /// </summary>
        public override void InvalidateCache() {
            base.InvalidateCache();
            this.InvalidateCacheGroup();   
        }

        private void InvalidateCacheGroup() {
            this.CheckRemoveGroupExpandTable();
            this.CheckRemoveGroupCollapseTable();
            SessionCacheManager.Remove(this.SessionID, this.BaseInfoFilterTableKey);
        }

        /// <summary>
        /// Each flag is set when this instance stores the matching session entry, and removal is
        /// attempted only when the flag is set.
        /// </summary>
        private bool hasGroupExpandTable;
        private bool hasGroupCollapseTable;
        private bool hasSourceGroupCollapseTable;

        private void CheckRemoveGroupExpandTable() {
            if (this.hasGroupExpandTable) {
                Galbenia.Web.Script.SessionCacheManager.Remove(this.SessionID, this.GroupExpandTableKey);
            }
        }

        private void CheckRemoveGroupCollapseTable() {
            if (this.hasGroupCollapseTable) {
                Galbenia.Web.Script.SessionCacheManager.Remove(this.SessionID, this.GroupCollapseTableKey);
            }
        }

        private void CheckRemoveSourceGroupCollapseTable() {
            if (this.hasSourceGroupCollapseTable) {
                Galbenia.Web.Script.SessionCacheManager.Remove(this.SessionID, XWDbPagerDataSourceBase.STRING_PREFIX + this.GroupCollapseTableKey);
            }
        }

        /// <summary>
        /// Materialises the base query through its default view, so its current filter and sort
        /// apply. ToTable returns a new table, so grouping does not change the cached query data.
        /// </summary>
        private DataTable QueryDataView {
            get { return base.GetQueryData().DefaultView.ToTable(); }
        }

        //获取分组展开表
        internal DataTable GroupExpandTable {
            // Built from the base query by DoGroup on first read and cached until a command or
            // invalidation removes it.
            get {
                var answer = (DataTable)SessionCacheManager.Get(this.SessionID, this.GroupExpandTableKey);
                if (answer == null) {
                    answer = this.DoGroup(this.QueryDataView);
                    SessionCacheManager.Add(this.SessionID, this.GroupExpandTableKey, answer);
                    this.hasGroupExpandTable = true;
                }
                return answer;
            }
        }

        //获取分组折叠汇总表
        internal DataTable GroupCollapseTable {
            // Builds and caches the collapsed table. For tree mode with base-info grouping, the
            // child rows are appended under each group from the query rows sorted by key
            // ascending.
            get {
                var answer = (DataTable)SessionCacheManager.Get(this.SessionID, this.GroupCollapseTableKey);
                if (answer == null) {
                    var dv = this.QueryDataView;
                    answer = this.DoGroup(dv);
                    // When the default state is Collapse, expression columns are evaluated again
                    // on the totalled group rows.
                    if (this.defaultGroupingState == GroupingState.Collapse) {
                        this.ReCalExpressionColumn(answer);
                    }
                    if (!XWSettings.UseXiWa3 || !this.isUseTree || this.groupType != GroupType.BaseInfo) {
                        this.CheckRemoveGroupCollapseTable();
                    }
                    else {
                        // Sorting by key puts each parent before its descendants, which
                        // AppendChild and RowExpand both depend on. Children are appended one
                        // layer below the group layer.
                        dv.DefaultView.Sort = string.Format("{0} asc", string.IsNullOrEmpty(this.baseInfoJoin.ExpandDataField) ? this.baseInfoJoin.DataField : this.baseInfoJoin.ExpandDataField);
                        answer = this.AppendChild(dv.DefaultView.ToTable(), answer, this.baseInfoJoin.GroupLayer + 1);
                    }
                    SessionCacheManager.Add(this.SessionID, this.GroupCollapseTableKey, answer);
                    this.hasGroupCollapseTable = true;
                }
                return answer;
            }
        }
        /// <summary>
        /// For each expression column, every row is evaluated with a new expression object, and a
        /// null result is stored as 0.
        /// </summary>
        private void ReCalExpressionColumn(DataTable answer) {
            if (answer != null) {
                XWColumnExpression expression;
                object evaluateResult;
                foreach (XWColumnExpressionInfo c in this.ColumnExpressions) {
                    foreach (DataRow row in answer.Rows) {
                        expression = new XWColumnExpression(c.Expression);
                        evaluateResult = expression.Evaluate(row);
                        row[c.DataField] = evaluateResult == null ? 0 : evaluateResult;
                    }
                }
            }
        }

        //获取按基本信息过滤树的表
        internal DataTable BaseInfoFilterTable {
            get {
                // Built from the filter values set by BaseInfoFilter. BaseInfoFilter and
                // InvalidateCacheGroup remove the entry without checking a flag.
                var answer = (DataTable)SessionCacheManager.Get(this.SessionID, this.BaseInfoFilterTableKey);
                if (answer == null) {
                    answer = this.GetFilterQueryData();
                    SessionCacheManager.Add(this.SessionID, this.BaseInfoFilterTableKey, answer);
                }
                return answer;
            }
        }

        /// <summary>
        /// Collects the distinct join values whose base-info key starts with any filter value, then
        /// filters the source view with an IN list. Example: filter "01", key "0101" for "A" and
        /// "02" for "B" gives "dept in ('A')". Empty join values and values missing from the cache
        /// are skipped. When nothing matches, no filter is set and every row is returned.
        /// </summary>
        private DataTable GetFilterQueryData() {
            DataTable sourceTable = base.GetQueryData();
            DataTable copyTable = sourceTable.Clone();
            XWBaseInfoConfig baseInfo = XWSettings.FindBaseInfo(baseInfoJoin.TypeName);
            XWBaseInfoCache cache = XWPagerDataSourceHelper.GetBaseInfoCache(XWProfileCache.Current,
                baseInfoJoin.TypeName);
            IList<string> parentValues = new List<string>();
            string joinKeyValue, keyField;

            foreach (DataRow row in sourceTable.Rows) {
                joinKeyValue = row[baseInfoJoin.DataField].ToString();

                if (string.IsNullOrEmpty(joinKeyValue)) continue;

                // A join value with no record in the cache matches no filter value.
                IHashObject record = cache.GetRecord(joinKeyValue);
                if (record == null) continue;
                keyField = record.GetValue<string>(baseInfo.KeyField);

                if (this.IsChildRowData(keyField)) {
                    if (parentValues.Contains(joinKeyValue)) continue;
                    parentValues.Add(joinKeyValue);
                }
            }

            string filter;
            string viewFilter = sourceTable.DefaultView.RowFilter;
            if (parentValues.Count > 0) {
                filter = null;

                foreach (string v in parentValues) {
                    if (filter != null) filter += ",";
                    filter = filter + "'" + v + "'";
                }

                filter = baseInfoJoin.DataField + " in (" + filter + ")";
                sourceTable.DefaultView.RowFilter = filter;
            }
            DataTable filterTable = sourceTable.DefaultView.ToTable();
            // The view's earlier row filter is restored, because the filter was applied to the
            // base query's own default view.
            sourceTable.DefaultView.RowFilter = viewFilter;
            return filterTable;
        }

        /// <summary>
        /// Prefix test: a key matches a filter value when it begins with it, and a key shorter than
        /// the value never matches it. Example: "0102" against ["01","03"] is true.
        /// </summary>
        private bool IsChildRowData(string keyStr) {
            foreach (object value in this.baseInfoFilterValues) {
                var strValue = value.ToString();
                if (keyStr.Length < strValue.Length)
                    continue;
                else if (keyStr.Substring(0, strValue.Length) == strValue) return true;
            }
            return false;
        }

        /// <summary>
        /// Adds rowlevel and isexpanded columns to the parent table itself, then lists each parent
        /// at level - 1, followed by all of its descendants at level. A parent gets isexpanded 1
        /// only when it has children. An empty or null parent table yields a new table with no
        /// columns.
        /// </summary>
        private DataTable AppendChild(DataTable sourceDataTable, DataTable parentDataTable, int level) {
            if (parentDataTable == null || parentDataTable.Rows.Count == 0) return new DataTable();
            parentDataTable.Columns.Add("rowlevel");
            parentDataTable.Columns.Add(XWDbPagerDataSourceBase.STR_IsExpanded);
            DataTable dataTable = parentDataTable.Clone();
            for (int i = 0; i < parentDataTable.Rows.Count; i++) {
                DataRow dataRow = parentDataTable.Rows[i];
                dataRow["rowlevel"] = level - 1;
                // Rows are copied by position. That works because parent and child tables both
                // hold the source columns, followed by sortno, rowlevel and isexpanded in that
                // order.
                dataTable.Rows.Add(dataRow.ItemArray);
                DataView dataView = GetChildren(sourceDataTable, dataRow);
                if (dataView.Count == 0)
                    continue;
                dataTable.Rows[dataTable.Rows.Count - 1][XWDbPagerDataSourceBase.STR_IsExpanded] = 1;
                DataTable dataTableTmp = dataView.ToTable();
                dataTableTmp.Columns.Add("sortno", typeof(int));
                dataTableTmp.Columns.Add("rowlevel");
                dataTableTmp.Columns.Add(XWDbPagerDataSourceBase.STR_IsExpanded);
                for (int j = 0; j < dataTableTmp.Rows.Count; j++) {
                    DataRow childRow = dataTableTmp.Rows[j];
                    foreach (DataColumn column in childRow.Table.Columns) {
                        // In child rows, decimal columns that are not summary fields are blanked,
                        // so only summed values show below a group.
                        if (column.DataType != typeof(decimal) || numberFields.Contains(column.ColumnName))
                            continue;
                        childRow[column.ColumnName] = System.DBNull.Value;
                    }
                    childRow["rowlevel"] = level;
                    dataTable.Rows.Add(childRow.ItemArray);
                }
            }
            return dataTable;
        }


        /// <summary>
        /// A non-empty key selects every strictly longer key with that prefix, so "01" matches
        /// "0101" and "010203" but not "01" or "02". An empty key selects rows whose key is empty.
        /// The filter is left on the table's default view, together with any sort the caller set.
        /// </summary>
        private DataView GetChildren(DataTable sourceDataTable, DataRow dataRow) {
            string keyField = string.IsNullOrEmpty(baseInfoJoin.ExpandDataField) ? baseInfoJoin.DataField : baseInfoJoin.ExpandDataField;
            string parentKey = dataRow[keyField].ToString();
            if (!string.IsNullOrEmpty(parentKey)) {
                sourceDataTable.DefaultView.RowFilter = string.Format("{0} like '{1}%' and Len({0}) > {2}", keyField, parentKey, parentKey.Length);
            }
            else {
                sourceDataTable.DefaultView.RowFilter = string.Format("{0} = '{1}'", keyField, parentKey);
            }
            DataView answer = sourceDataTable.DefaultView;
            return answer;
        }

        private DataTable GetNextLevelChildren(DataTable sourceTable, int currentLevel) {
            int levelLength = (currentLevel - 1) * this.baseInfoJoin.LayerGrowthLength + this.baseInfoJoin.RootLayerIdLength;
            DataTable dataTable = sourceTable.Clone();
            dataTable.Columns.Add("sortno", typeof(int));

            foreach (DataRow dataRow in sourceTable.Rows) {
                string strValue = dataRow[this.baseInfoJoin.DataField].ToString();
                if (strValue.Length == levelLength)
                    dataTable.Rows.Add(dataRow.ItemArray);
            }
            return dataTable;
        }

        private object GetDBNullValue(Type dataType) {
            if (dataType == typeof(short))
                return 0;
            else if (dataType == typeof(int))
                return 0;
            else if (dataType == typeof(long))
                return 0;
            else if (dataType == typeof(double))
                return 0.0;
            else if (dataType == typeof(decimal))
                return 0.0;
            else
                return System.DBNull.Value;
        }


        /// <summary>
        /// Builds one total row per index entry. The group label is filled in, number fields are
        /// summed (in Expand the detail rows are added first), and summary expressions run on the
        /// total. Counting rises twice per group, so details get odd sortno and totals even: group
        /// one uses 1 and 2, group two uses 3 and 4.
        /// </summary>
        private void Group(DataTable sourceTable, DataTable desTable, HashObject indexes) {
            int sortNo = 0;
            string fieldName = this.groupField.Split('_')[0];
            XWProfileCache profileCache = XWProfileCache.Current;
            foreach (KeyValuePair<string, object> record in indexes) {
                sortNo++;
                DataRow sumRow = desTable.NewRow();
                if (this.baseInfoJoin.IsCustomFieldGrouping)
                    this.DisplayCustomerField(sumRow, record.Key);
                else this.DisplayXWBaseInfoFields(sumRow, record);
                ArrayList recordList = ((IHashObject)record.Value).GetValue<ArrayList>("RecordList");
                this.CalcNumberFieldTotal(sumRow, recordList, sortNo);
                this.CalcSummaryExpression(sumRow);
                sortNo++;
                sumRow["sortno"] = sortNo;
                // The sub-count column is taken from the base-info cache record for the group key
                // when both the record and the column exist. Otherwise the 0 set while summing
                // stays.
                if (profileCache.GetBaseInfoCache(this.baseInfoJoin.TypeName) != null && sumRow.Table.Columns.Contains(this.sonNumField)) {
                    XWBaseInfoCache baseCacheInfo = profileCache.GetBaseInfoCache(this.baseInfoJoin.TypeName);
                    if (baseCacheInfo != null && baseCacheInfo.GetRecord(record.Key) != null)
                        sumRow[this.sonNumField] = baseCacheInfo.GetRecord(record.Key).GetValue<int>(this.sonNumField);
                }
                desTable.Rows.Add(sumRow);
            }
        }

        /// <summary>
        /// An empty key is labelled "其他". In Expand the subtotal suffix is appended so total rows
        /// stand out among the detail rows.
        /// </summary>
        private void DisplayCustomerField(DataRow sumRow, string caption) {
            string columnValue = string.IsNullOrEmpty(caption) ? "其他" : caption;
            sumRow[this.baseInfoJoin.DataField] = columnValue;
            if (this.groupingState == GroupingState.Expand)
                sumRow[this.baseInfoJoin.DataField] = columnValue + " 小计：";
        }

        /// <summary>
        /// fieldName is the part of groupField before the first underscore, so "dept_name" gives
        /// "dept". A group entry with no key value gets no label. A key with no display value is
        /// labelled "  其他".
        /// </summary>
        private void DisplayXWBaseInfoFields(DataRow sumRow, KeyValuePair<string, object> record) {
            string fieldName = this.groupField.Split('_')[0];
            IHashObject recordDic = (IHashObject)record.Value;
            ArrayList recordList = recordDic.GetValue<ArrayList>("RecordList");
            string keyFieldValue = recordDic.GetValue<string>(this.baseInfoJoin.DataField);
            if (keyFieldValue == null) return;
            object displayValue = XWPagerDataSourceHelper.GetBaseInfoDisplayFieldValue(XWProfileCache.Current, this.baseInfoJoin, keyFieldValue);
            string strDisplayValue = displayValue == null ? "  其他" : displayValue.ToString();
            string strKeyFieldValue = recordDic.GetValue<string>(fieldName);
            if (string.IsNullOrEmpty(strKeyFieldValue))
                sumRow[fieldName] = System.DBNull.Value;
            else sumRow[fieldName] = strKeyFieldValue;
            if (this.groupingState == GroupingState.Expand)
                sumRow[this.groupField] = strDisplayValue + " 小计：";
            else {
                // In collapsed mode, the other display columns of the base-info type are filled as
                // well, named fieldName_field. The label column is skipped, and errors from
                // storing a value are ignored.
                sumRow[this.groupField] = strDisplayValue;
                XWBaseInfoConfig baseInfo = XWSettings.FindBaseInfo(this.baseInfoJoin.TypeName);
                if (baseInfo == null)
                    return;
                foreach (XWDisplayFieldInfo field in baseInfo.DisplayFields) {
                    string filedName = fieldName + "_" + field.DataField;
                    if (!sumRow.Table.Columns.Contains(filedName))
                        continue;
                    if (filedName.Equals(this.groupField))
                        continue;
                    XWBaseInfoJoin joinInfo = new XWBaseInfoJoin();
                    joinInfo.TypeName = this.baseInfoJoin.TypeName;
                    joinInfo.DataField = this.baseInfoJoin.DataField;
                    joinInfo.DisplayField = field.DataField;
                    var obj = XWPagerDataSourceHelper.GetBaseInfoDisplayFieldValue(XWProfileCache.Current, joinInfo, keyFieldValue);
                    try {
                        sumRow[filedName] = obj == null ? System.DBNull.Value : obj;
                    }
                    catch (Exception) {
                    }
                }
            }
        }


        /// <summary>
        /// Adds each row of the group to the total row, and in Expand also copies the row as a
        /// detail row first. A total that is neither numeric nor DBNull is left alone, so a text
        /// marker stays once set. A DBNull total does not parse, so valueSum is 0 and summing
        /// starts from zero.
        /// </summary>
        private void CalcNumberFieldTotal(DataRow sumRow, ArrayList list, int sortNo) {
            foreach (DataRow row in list) {
                if (this.groupingState == GroupingState.Expand)
                    GroupExpand(sumRow, sortNo, row);
                foreach (string numField in this.numberFields) {
                    if (string.IsNullOrEmpty(numField)) continue;
                    if (!row.Table.Columns.Contains(numField)) continue;
                    double valueSum = 0.0;
                    object value = row[numField];
                    if (!double.TryParse(sumRow[numField].ToString(), out valueSum) && sumRow[numField] != System.DBNull.Value)
                        continue;
                    CalcNumberField(sumRow, numField, valueSum, value);
                }
                if (!string.IsNullOrEmpty(this.sonNumField)) {
                    if (sumRow.Table.Columns.Contains(this.sonNumField)) sumRow[this.sonNumField] = 0;
                }
            }
        }

        /// <summary>
        /// A numeric value is added to the running total, so 5 and then 7 give 12. A non-numeric,
        /// non-empty value in a string column replaces the total: a value containing '*' is copied,
        /// and any other becomes "". Empty values, and non-numeric values in other column types,
        /// change nothing.
        /// </summary>
        private static void CalcNumberField(DataRow sumRow, string numField, double sumValue, object value) {
            double number = 0.0;
            if (!double.TryParse(value.ToString(), out number)) {
                if (sumRow.Table.Columns[numField].DataType == typeof(string) && !string.IsNullOrEmpty(value.ToString())) {
                    if (value.ToString().IndexOf('*') > -1)
                        sumRow[numField] = value;
                    else sumRow[numField] = "";
                }
            }
            else sumRow[numField] = sumValue + number;
        }

        /// <summary>
        /// Copies the columns both tables share into a new detail row. Columns the source lacks
        /// keep their default. The row takes the group's odd sortno and is added at once, so it
        /// comes before its total row.
        /// </summary>
        private static void GroupExpand(DataRow sumRow, int sortNo, DataRow row) {
            DataRow itemRow = sumRow.Table.NewRow();
            foreach (DataColumn column in sumRow.Table.Columns) {
                if (row.Table.Columns.Contains(column.ColumnName))
                    itemRow[column.ColumnName] = row[column.ColumnName];
            }
            itemRow["sortno"] = sortNo;
            sumRow.Table.Rows.Add(itemRow);
        }


        /// <summary>
        /// Each entry names a target column and holds an expression plus a number type. Results
        /// that are null, empty, NaN or infinite, such as a ratio over a zero total, are stored as
        /// DBNull. A registered type rounds the result to its Digits, and any other value is stored
        /// as it is.
        /// </summary>
        private void CalcSummaryExpression(DataRow sumRow) {
            IHashObject expressionObj;
            string expressionText;
            string typeName;
            XWColumnExpression expression;
            object resultValue;

            foreach (string key in this.summaryExpression.Keys) {
                expressionObj = this.summaryExpression.GetValue<HashObject>(key);
                expressionText = expressionObj.GetValue<string>("SummaryExpression");
                typeName = expressionObj.GetValue<string>("TypeName");
                expression = new XWColumnExpression(expressionText, XWColumnExpressionContextType.DataRow);
                resultValue = expression.Evaluate(sumRow);
                if (this.IsNullValue(resultValue))
                    sumRow[key] = System.DBNull.Value;
                else {
                    if (XWNumberConfig.NumberTypes.ContainsKey(typeName))
                        sumRow[key] = NumberUtils.Round(decimal.Parse(resultValue.ToString()), XWNumberConfig.NumberTypes[typeName].Digits);
                    else
                        sumRow[key] = resultValue;
                }
            }
        }

        private bool IsNullValue(object value) {
            if (value == null || value == System.DBNull.Value)
                return true;
            else if (string.IsNullOrEmpty(value.ToString()))
                return true;
            else if (value is double) {
                double doubleValue = (double)value;
                return double.IsInfinity(doubleValue) || double.IsNaN(doubleValue);
            }
            else return false;
        }


        private void CheckIndexes(HashObject indexes, string keyField) {
            int keyLength = keyField.Length;
            int dicKeyLength;
            foreach (string dicKey in indexes.Keys) {
                dicKeyLength = dicKey.Length;
                if (dicKeyLength < keyLength) {
                    if (dicKey == keyField.Substring(0, dicKeyLength) && !string.IsNullOrEmpty(dicKey.Trim())) {
                        indexes.Remove(dicKey);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Date grouping has its own path. A negative layer yields null. Otherwise
        /// FilterNeededLevel indexes the rows by group key, its schema (source columns plus sortno)
        /// is cloned empty, and Group fills that clone.
        /// </summary>
        private DataTable DoGroup(DataTable sourceTable) {
            if (this.groupType == GroupType.Date)
                return this.DoDateGroup(sourceTable);
            if (this.baseInfoJoin.GroupLayer < 0) return null;
            HashObject myhash;
            DataTable desTable = this.FilterNeededLevel(sourceTable, this.baseInfoJoin.GroupLayer, out myhash).Clone();
            this.Group(sourceTable, desTable, myhash);
            return desTable;
        }


        /// <summary>
        /// levelLength is the key length at the grouping layer, (layer - 1) * growth + root. With
        /// root 2, growth 2 and layer 3 it is 6. Rows with an empty key share the "" group.
        /// </summary>
        private DataTable FilterNeededLevel(DataTable sourceTable, int currentLevel, out HashObject indexes) {
            int levelLength = (currentLevel - 1) * this.baseInfoJoin.LayerGrowthLength + this.baseInfoJoin.RootLayerIdLength;
            indexes = new HashObject();
            DataTable dataTable = sourceTable.Clone();
            dataTable.Columns.Add("sortno", typeof(int));
            XWBaseInfoConfig baseInfo = XWSettings.FindBaseInfo(this.baseInfoJoin.TypeName);
            foreach (DataRow row in sourceTable.Rows) {
                string keyField = this.baseInfoJoin.DataField;
                string key = "";
                string dict = key = row[keyField].ToString();
                if (!string.IsNullOrEmpty(dict)) {
                    XWBaseInfoCache baseInfoCache = XWPagerDataSourceHelper.GetBaseInfoCache(XWProfileCache.Current, this.baseInfoJoin.TypeName);
                    // With id keys, the row's id is mapped to the record's hierarchical code, so
                    // truncating keeps its meaning. Without a record the raw value is used.
                    if (baseInfo.UseKeyId && !this.baseInfoJoin.IsCustomFieldGrouping) {
                        IHashObject record = baseInfoCache.GetRecord(dict);
                        if (record != null) key = record.GetValue<string>(baseInfo.KeyField);
                    }
                    // Codes at least levelLength long are cut to that prefix, so "01020304" and
                    // "01020399" both fall under "010203". Shorter codes stay whole.
                    if (key.Length >= levelLength && !this.baseInfoJoin.IsCustomFieldGrouping) {
                        key = dict = key.Substring(0, levelLength);
                    }
                    // The truncated code is mapped back to an id for the group entry. A code
                    // missing from the index first triggers a cache refresh.
                    if (baseInfo.UseKeyId && !this.baseInfoJoin.IsCustomFieldGrouping) {
                        if (!baseInfoCache.KeyValueIndexs.ContainsKey(key))
                            baseInfoCache.Refresh();
                        dict = baseInfoCache.KeyValueIndexs.GetValue<string>(key);
                    }
                }
                if (!indexes.ContainsKey(key)) {
                    HashObject myhash = new HashObject();
                    myhash[keyField] = dict;
                    myhash["RecordList"] = new ArrayList();
                    indexes.Add(key, myhash);
                }
                ArrayList hashList = indexes.GetValue<HashObject>(key).GetValue<ArrayList>("RecordList");
                hashList.Add(row);
                dataTable.Rows.Add(row.ItemArray);
            }
            return dataTable;
        }


        /// <summary>
        /// The label column is replaced by a string column at the end of the schema, so range names
        /// fit in it. Each non-empty bucket becomes a total row that uses the same odd-detail,
        /// even-total sortno scheme as Group, so SetChildRow works on date groups too.
        /// </summary>
        private DataTable GroupByDate(DataTable sourceTable, IHashObject groupHash) {
            DataTable dataTable = sourceTable.Clone();
            dataTable.Columns.Add("sortno", typeof(int));
            dataTable.Columns.Remove(this.groupField);
            dataTable.Columns.Add(this.groupField, typeof(string));
            int num = 0;
            foreach (KeyValuePair<string, object> item in groupHash) {
                ArrayList arrayList = (ArrayList)item.Value;
                if (arrayList.Count == 0)
                    continue;
                num++;
                DataRow dataRow = dataTable.NewRow();
                foreach (IHashObject hashObject in arrayList) {
                    if (this.groupingState == GroupingState.Expand) {
                        DateGroupExpand(dataTable, num, hashObject);
                    }
                    this.CalcNumberFieldTotal(dataRow, hashObject);
                }
                num++;
                // The label is the key up to its first underscore, which is the range name. The
                // "其他" bucket has no underscore, so it is used whole.
                if (this.groupingState == GroupingState.Expand)
                    dataRow[this.groupField] = item.Key.Split('_')[0] + " 小计:";
                else
                    dataRow[this.groupField] = item.Key.Split('_')[0];
                dataRow["sortno"] = num;
                dataTable.Rows.Add(dataRow);
            }
            return dataTable;
        }

        /// <summary>
        /// Same rule as the DataRow overload, but values come from a row hash. Fields absent from
        /// the hash or from the total table are skipped.
        /// </summary>
        private void CalcNumberFieldTotal(DataRow sumRow, IHashObject obj) {
            foreach (string numField in this.numberFields) {
                double valueSum = 0.0;
                if (string.IsNullOrEmpty(numField)) continue;
                if (!obj.ContainsKey(numField))
                    continue;

                if (!sumRow.Table.Columns.Contains(numField)) continue;

                object value = obj[numField];
                if (!double.TryParse(sumRow[numField].ToString(), out valueSum) && sumRow[numField] != System.DBNull.Value)
                    continue;
                CalcNumberField(sumRow, numField, valueSum, value);
            }
        }


        /// <summary>
        /// Copies a row hash into a detail row and shows the date column as yyyy-MM-dd, or "" when
        /// it is empty. Every key is a column here because desTable was cloned from the source.
        /// </summary>
        private void DateGroupExpand(DataTable desTable, int sortNo, IHashObject obj) {
            DataRow expandRow = desTable.NewRow();
            foreach (string key in obj.Keys) {
                if (this.groupField == key)
                    expandRow[key] = string.IsNullOrEmpty(obj.GetValue<string>(key)) ? "" : Convert.ToDateTime(obj[key]).ToString("yyyy-MM-dd");
                else
                    expandRow[key] = obj[key];
            }
            expandRow["sortno"] = sortNo;
            desTable.Rows.Add(expandRow);
        }

        /// <summary>
        /// Buckets are created for every range up front, keyed name_startdate_enddate, and empty
        /// ones are skipped later. A row with no date goes to a "其他" bucket created on demand. Any
        /// other row goes into every range containing its day, so overlapping ranges count it more
        /// than once, and a date outside every range is dropped.
        /// </summary>
        private DataTable DoDateGroup(DataTable sourceTable) {
            IHashObject hashObject = new HashObject();
            foreach (IHashObject dateRange in this.dateList) {
                string key = dateRange["name"].ToString() + "_" + dateRange["startdate"].ToString() + "_" + dateRange["enddate"].ToString();
                hashObject.Add(key, new ArrayList());
            }
            foreach (DataRow dataRow in sourceTable.Rows) {
                IHashObject rowValues = new HashObject();
                foreach (DataColumn dataColumn in sourceTable.Columns) {
                    rowValues.Add(dataColumn.ColumnName, dataRow[dataColumn.ColumnName]);
                }

                if (string.IsNullOrEmpty(dataRow[this.groupField].ToString())) {
                    if (!hashObject.ContainsKey("其他"))
                        hashObject.Add("其他", new ArrayList());
                    var arrayList = (ArrayList)hashObject["其他"];
                    arrayList.Add(rowValues);
                }
                else {
                    var dataArrayList = this.MatchDateList(Convert.ToDateTime(dataRow[this.groupField]).Date);

                    foreach (IHashObject dateRange in dataArrayList) {
                        string key = dateRange["name"].ToString() + "_" + dateRange["startdate"].ToString() + "_" + dateRange["enddate"].ToString();

                        var tempArrayList = (ArrayList)hashObject[key];
                        tempArrayList.Add(rowValues);
                    }
                }
            }

            DataTable answer = this.GroupByDate(sourceTable, hashObject);
            return answer;
        }

        /// <summary>
        /// Both range ends are inclusive and are compared with the day part of the row's date.
        /// </summary>
        private ArrayList MatchDateList(DateTime currentDate) {
            ArrayList arrayList = new ArrayList();
            foreach (IHashObject hashObject in this.dateList) {
                DateTime startDate = Convert.ToDateTime(hashObject["startdate"]);
                DateTime endDate = Convert.ToDateTime(hashObject["enddate"]);
                if (currentDate >= startDate && currentDate <= endDate)
                    arrayList.Add(hashObject);
            }
            return arrayList;
        }

        /// <summary>
        /// Date ranges from the payload. Each entry must provide "name", "startdate" and "enddate".
        /// </summary>
        private IList dateList;

        /// <summary>
        /// Label column of a group, set by LoadStateData. For base-info grouping, its text before
        /// the first underscore is the key column.
        /// </summary>
        private string groupField;

        private GroupingState groupingState;

        /// <summary>
        /// Last default state sent with a command. SetQueryParams resets to it, and
        /// GroupCollapseTable checks it.
        /// </summary>
        private GroupingState defaultGroupingState;

        /// <summary>
        /// Adds the data field of each expression column that allows summary. InitNumberFields
        /// merges these fields into numberFields.
        /// </summary>
        void IPagerDataInternalSummary.AddSummaryItems(SummaryItemCollection items) {
            foreach (XWColumnExpressionInfo info in this.columnExpressions) {
                if (info.AllowSummary)
                    items.Add(info.DataField);
            }
        }


    }
}
