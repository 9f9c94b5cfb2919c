/*
 * Backs a fixed-asset page with a paged grid and with yes/no checks on its records. Initialize
 * sets the default query values and then stores a grid source in Context.
 * FixedAssetBeLessDataSource turns those values into stored-procedure parameters when the pager
 * queries. Each Check method opens its own DbHelper, runs one parameterised query and returns
 * false when no row matches.
 */
using System;
using System.Linq;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using System.Data.SqlClient;
using System.Data;
using ServerCommonLibrary.Common;
using CommonServer.Report;

namespace IndustryTradeServer.PAManage.BusinessManage
{
    /// <summary>
    /// 固定资产清理
    /// </summary>
    public class FixedAssetBeLessService : FixedAssetBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            // base.Initialize runs first; the grid source is then built from queryParams and
            // stored in Context under "dataSource".
            Context["dataSource"] = GetGridData(queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // lMode starts at the current period, and both dates start empty; DoQuery replaces an
            // empty date with 1899-12-30.
            queryParams["lMode"] = GetCurrentPeriod();
            queryParams["BeginDate"] = "";
            queryParams["EndDate"] = "";
        }

        /// <summary>
        /// 获取网格数据
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public FixedAssetBeLessDataSource GetGridData(IHashObject param)
        {
            // Builds the source from the service's own queryParams field, so callers change the
            // grid through that field.
            return new FixedAssetBeLessDataSource(AppUtils.ConnectionString, queryParams as HashObject);
        }
        /// <summary>
        /// 判断是否记账
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckJZ(int id)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Links the entry in T_CW_dlyndx to the record through originvchcode = acountcode,
                // keeping only ModeNo 2 rows.
                string strSql = @"Select isnull(a.checke,'') as checke, isnull(a.casherid,'') as casherid From T_CW_dlyndx a , T_GD_FixDel b where (a.originvchcode = b.acountcode) and (a.ModeNo = 2) and (b.Vchcode = @id)";
                db.AddParameter("@id", id);
                DataTable dt = db.ExecuteSQL(strSql);

                if (dt.Rows.Count == 0)
                    return false;
                // Only the first matching row is read, and the result is true if either checke or
                // casherid is non-empty, for example checke set and casherid empty gives true.
                if (string.IsNullOrEmpty(dt.Rows[0]["checke"].ToString()) && string.IsNullOrEmpty(dt.Rows[0]["casherid"].ToString()))
                    return false;

                return true;
            }
        }
        /// <summary>
        /// 判断是否审核
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckSH(int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string strSql = @"Select isnull(a.checke,'') as checke From T_CW_dlyndx a, T_GD_FixDel b where (a.originvchcode = b.acountcode) and (b.Vchcode = @vchcode) and (a.ModeNo = 2)";
                db.AddParameter("@vchcode", vchcode);
                DataTable dt = db.ExecuteSQL(strSql);

                if (dt.Rows.Count == 0)
                    return false;
                // Only checke decides the result here, and casherid is ignored.
                if (string.IsNullOrEmpty(dt.Rows[0]["checke"].ToString()))
                    return false;

                return true;
            }
        }
        /// <summary>
        /// 判断是否出纳签字
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckCNQZ(int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string strSql = @"Select isnull(a.Casherid,'') as Casherid From T_CW_dlyndx a, T_GD_FixDel b where (a.originvchcode = b.acountcode) and (b.Vchcode = @vchcode) and (a.ModeNo = 2)";
                db.AddParameter("@vchcode", vchcode);
                DataTable dt = db.ExecuteSQL(strSql);

                if (dt.Rows.Count == 0)
                    return false;
                // Uses the same join as CheckSH, but only Casherid decides the result.
                if (string.IsNullOrEmpty(dt.Rows[0]["Casherid"].ToString()))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// 监测单据是否存在 
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckFixDelExists(int code)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string strSql = CheckExists("select 1 from T_GD_FixDel a where a.vchcode = @code");
                db.AddParameter("@code", code);
                // Returns true only when the integer from the wrapped query is 0, so what true
                // means follows from how CheckExists wraps the select.
                return db.ExecuteIntSQL(strSql) == 0 ? true : false;

            }
        }
    }

    #region 数据源类

    [Serializable]
    public class FixedAssetBeLessDataSource : BaseReportPagerSource
    {
        public FixedAssetBeLessDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Keeps the table so DoQuery can read the filter values when the pager calls it.
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper db)
        {
            db.AddParameter("@szType", queryParams.GetValue<string>("is_Mode"));
            db.AddParameter("@lPeriod", queryParams.GetValue<int>("lMode"));
            // A non-empty date string is parsed and rewritten as yyyy-MM-dd, and an empty one
            // becomes "1899-12-30" before formatting.
            db.AddParameter("@dDate1", DateTime.Parse(queryParams.GetValue<string>("BeginDate") == "" ? "1899-12-30" : queryParams.GetValue<string>("BeginDate")).ToString("yyyy-MM-dd"));
            db.AddParameter("@dDate2", DateTime.Parse(queryParams.GetValue<string>("EndDate") == "" ? "1899-12-30" : queryParams.GetValue<string>("EndDate")).ToString("yyyy-MM-dd"));

            DataTable[] dataTable = db.ExecuteProcedureEx("P_GD_GetFixDetail");
            // When the procedure returns a second table, it becomes doSumTable, and the first
            // table is always returned as the page data.
            if (dataTable.Length > 1)
                doSumTable = dataTable[1];
            return dataTable[0];
        }
    }
    #endregion
}
