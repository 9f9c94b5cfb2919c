/*
 * Supplies the data behind a warning grid. Initialize stores one of two pager data sources in the
 * context, chosen by IsDBToPager, and hands each the connection string and page parameters. Both
 * sources map the "treetype" parameter to a stored procedure through WarningProc and run it for
 * the current user and logon date. GetColumns reads the grid's column definitions for a given tree
 * type.
 */
using System;
using System.Data;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    public class BlankWarningService : BaseWarningParentService
    {
        /// <summary>
        /// The chosen object is stored under Context["dataSource"]; the two classes differ only in
        /// their base class and the query hook they override.
        /// </summary>
        public override void Initialize()
        {
            if (IsDBToPager())
                this.Context["dataSource"] = new BlankWarningPagerDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
            else
                this.Context["dataSource"] = new BlankWarningPagerDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        #region 获取表头信息
        [NeedSyncProxy, WebMethod]
        public DataTable GetColumns(int treetype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The tree type is bound as a parameter, so it is not spliced into the SQL text.
                dbHelper.AddParameter("@TreeType", treetype);
                string strSql = @"select * from T_Inf_EarlyWaring_GridColumn where TreeType = @TreeType";

                return dbHelper.ExecuteSQL(strSql);
            }
        }
        #endregion
 
    }

    [Serializable]
    public class BlankWarningPagerDataSource : BaseReportPagerSource
    {
        public BlankWarningPagerDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {

            // When the tree type maps to no procedure, an empty DataTable with no columns is
            // returned instead of running a query.
            string procname = WarningProc.GetWarningInfoProc(queryParams.GetValue<int>("treetype"));
            if (string.IsNullOrEmpty(procname))
                return new DataTable();

            // The tree type is sent again as @fMode, and the date and operator come from the
            // current logon session.
            dbHelper.AddParameter("@fMode", queryParams.GetValue<int>("treetype"));
            dbHelper.AddParameter("@DateEnd", CurrentUser.GetCurrentLogOnDate());
            dbHelper.AddParameter("@Operatorid", CurrentUser.GetCurrentUserId());
            DataTable dataTable = dbHelper.ExecuteProcedure(procname);
            return dataTable;
        }
    }

    [Serializable]
    public class BlankWarningPagerDataSourceOther : BaseReportPagerSourceOther
    {
        public BlankWarningPagerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override System.Data.DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Same steps as DoQuery above, reached through the other base class's DoExQuery hook.
            string procname = WarningProc.GetWarningInfoProc(queryParams.GetValue<int>("treetype"));
            if (string.IsNullOrEmpty(procname))
                return new DataTable();
                                                                        
            dbHelper.AddParameter("@fMode", queryParams.GetValue<int>("treetype"));
            dbHelper.AddParameter("@DateEnd", CurrentUser.GetCurrentLogOnDate());
            dbHelper.AddParameter("@Operatorid", CurrentUser.GetCurrentUserId());
            DataTable dataTable = dbHelper.ExecuteProcedure(procname);
            return dataTable;
        }
    }
}
