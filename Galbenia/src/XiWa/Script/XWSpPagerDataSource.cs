/*
 * Base classes for data sources that page through stored-procedure results. For each page, the
 * base query result is recorded and joined with base-info columns through XWPagerDataSourceHelper.
 * The DoAfterJoin hook runs next, and expression columns are bound last. The join, number-field,
 * number-type and expression settings live in collections owned by each instance. Query runs,
 * SetState commands and grid configuration each build a new helper over those same collections, so
 * changes made by one are seen by the others. The two concrete bases differ only in how query
 * parameters are held: as the HashObject given, or converted to a type T.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.Script.UI;
using Galbenia.XiWa.Script.Internal;

namespace Galbenia.XiWa.Script
{
    /// <summary>
    /// 调用存储过程实现分页的基类
    /// </summary>
    [Serializable]
    public abstract class XWSpPagerDataSourceBase : SpPagerDataSourceBase, IPagerDataState, IPagerDataSourceGridConfig
    {
        public XWSpPagerDataSourceBase(string connectionString) : base(connectionString)
        { }

        /// <summary>
        /// Stays 0 until the first page is queried; afterwards it holds the column count of the
        /// latest procedure result before joins.
        /// </summary>
        public int TableColumnCount
        {
            get
            {
                return tableColumnCount;
            }
        }

        private string storedProcedureName;

        public string ProcedureName
        {
            get { return storedProcedureName; }
            set { storedProcedureName = value; }
        }

        /// <summary>
        /// These collections are passed by reference to every helper created in this class and are
        /// the settings that persist between calls.
        /// </summary>
        IList<XWBaseInfoJoin> baseInfoJoins = new List<XWBaseInfoJoin>();
        IList<XWColumnExpressionInfo> columnExpressions = new List<XWColumnExpressionInfo>();
        IList<String> numberFields = new List<String>();
        int tableColumnCount = 0;
        IDictionary<String, Object> numberTypeNames = new Dictionary<String, Object>();

        protected internal override System.Data.DataTable InternalDoQuery(DbHelper dbHelper, int first, int count)
        {
            // Each query builds a new helper; only the source table is per call, while the
            // settings come from the shared collections.
            XWPagerDataSourceHelper helper = new XWPagerDataSourceHelper(this.baseInfoJoins, numberFields, columnExpressions, numberTypeNames);

            helper.SourceTable = base.InternalDoQuery(dbHelper, first, count);
            // Records the column count of the procedure result before JoinBaseInfo adds joined
            // columns.
            tableColumnCount = helper.SourceTable.Columns.Count;
            DataTable table = helper.JoinBaseInfo();
            // Runs after joins and before expression columns are bound, so expressions can use
            // values added here.
            this.DoAfterJoin(dbHelper, table);
            helper.BindExpressionFields(table);

            return table;
        }

        /// <summary>
        /// Empty by default; subclasses can use it to add or change columns on the joined table.
        /// </summary>
        protected virtual void DoAfterJoin(DbHelper dbHelper, DataTable table)
        {
        }

        void IPagerDataState.SetState(object state)
        {
            this.SetState(state);
        }

        /// <summary>
        /// The state must be an IHashObject holding "Command" and "Data". An unknown command
        /// changes nothing and leaves the cache in place.
        /// </summary>
        protected virtual void SetState(object state)
        {
            IHashObject states = (IHashObject)state;
            String command = states.GetValue<String>("Command");
            Object data = states.GetValue<object>("Data");

            // The helper works on this instance's lists, so updates change the stored join and
            // expression settings.
            XWPagerDataSourceHelper helper = new XWPagerDataSourceHelper(this.baseInfoJoins, this.numberFields, this.columnExpressions, this.numberTypeNames);

            switch (command)
            {
                case "UpdateJoins":
                    // 列映射
                    helper.UpdateJoins(data);
                    // Cached pages were built with the old joins, so they are dropped.
                    this.InvalidateCache();
                    break;
                case "UpdateExpressions":
                    // 公式
                    helper.UpdateExpressions(data);
                    this.InvalidateCache();
                    break;
            }
        }

        /// <summary>
        /// Unlike SetState, this does not invalidate the cache.
        /// </summary>
        void IPagerDataSourceGridConfig.DoGridConfig(IHashObject gridInfo, GridConfigData gridConfig)
        {
            // Subclasses can adjust the config before the helper applies joins and number formats.
            this.BeforeSetGridConfig(gridInfo, gridConfig);

            XWPagerDataSourceHelper helper = new XWPagerDataSourceHelper(this.baseInfoJoins, this.numberFields, this.columnExpressions, this.numberTypeNames);
            helper.SetGridConfig(gridInfo, gridConfig);
        }

        protected virtual void BeforeSetGridConfig(IHashObject gridInfo, GridConfigData gridConfig) 
        { 
        }
    }

    [Serializable]
    public abstract class XWSpPagerDataSource : XWSpPagerDataSourceBase
    {
        /// <summary>
        /// Starts as an empty HashObject, so GetQueryParams never returns null before
        /// SetQueryParams is called.
        /// </summary>
        protected HashObject queryParams;

        public XWSpPagerDataSource(string connectionString) : base(connectionString)
        {
            queryParams = new HashObject();
        }

        public override object GetQueryParams()
        {
            // The stored object itself is returned, so changes made by the caller affect later
            // queries.
            return queryParams;
        }

        public override void SetQueryParams(IHashObject queryParams)
        {
            base.SetQueryParams(queryParams);
            // Keeps the caller's table itself, not a copy.
            this.queryParams = (HashObject)queryParams;
        }
    }

    [Serializable]
    public abstract class XWSpPagerDataSource<T> : XWSpPagerDataSourceBase where T : new()
    {
        /// <summary>
        /// T needs a parameterless constructor so a default parameter object exists before any
        /// SetQueryParams call.
        /// </summary>
        protected T queryParams = new T();

        public XWSpPagerDataSource(string connectionString) : base(connectionString)
        { }

        public override object GetQueryParams()
        {
            return queryParams;
        }

        public override void SetQueryParams(IHashObject queryParams)
        {
            base.SetQueryParams(queryParams);
            // The converted object replaces the previous one entirely; the incoming table is not
            // kept.
            this.queryParams = base.ConvertToType<T>(queryParams);
        }
    }
}
