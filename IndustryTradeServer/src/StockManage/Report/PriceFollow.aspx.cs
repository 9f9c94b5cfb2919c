/*
 * Backs the price-follow report page and its AJAX calls. Initialize turns four detail permissions
 * of function 1117 into the show, show1, show2 and show3 context flags. SetQueryParams zeroes the
 * last-price and last-discount filters after the base sets them. Both pager data sources read the
 * first table returned by P_JXC_GetPriceFollowData. The web methods delete report data, check type
 * ids in a caller-named table and check whether a price row still exists.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    public class PriceFollowService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["show"] = false;
            // Each flag starts false and becomes true only when GetDetailLimit grants the given
            // detail number of function 1117.
            if (CheckPreview(1117, 4))
                base.Context["show"] = true;
            base.Context["show1"] = false;
            if (CheckPreview(1117, 3))
                base.Context["show1"] = true;
            base.Context["show2"] = false;
            if (CheckPreview(1117, 5))
                base.Context["show2"] = true;
            base.Context["show3"] = false;
            if (CheckPreview(1117, 62))
                base.Context["show3"] = true;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new PriceFollowDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new PriceFollowDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            IHashObject temphash = queryParams.Clone();
            // These four values are set to 0 after base.SetQueryParams, so whatever the base put
            // in them is overwritten before the query runs.
            queryParams["LastBuyPrice"] = 0;
            queryParams["LastSalePrice"] = 0;
            queryParams["LastBuyDiscount"] = 0;
            queryParams["LastSaleDiscount"] = 0;
        }

        [WebMethod]
        public int DeletePriceFollowData(HashObject obj)
        {
            return OperationReportProc.DeletePriceFollowData(obj);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckBaseType(string basetype, string stringId)
        {
            // The table name is put into the SQL text with string.Format because it cannot be
            // passed as a parameter, so it must pass CheckTableName first. A failing name throws
            // ArgumentException before any connection is opened.
            CheckTableName(basetype);
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", stringId ?? "");
                // The query returns 1 only when no row has this typeid with sonnum = 0, so the
                // method returns true when no such row exists. A null stringId is matched as an
                // empty string.
                string strSQL = string.Format(@" If not Exists(select 1 from {0} where typeid = @typeid and sonnum = 0)
	                                              SELECT 1
                                              ELSE
	                                              SELECT 0", basetype);
                return dbHelper.ExecuteIntSQL(strSQL) == 1;
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckBaseTypeExist(string basetype, string stringId)
        {
            CheckTableName(basetype);
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", stringId ?? "");
                // The same check without the sonnum filter: the method returns true when no row in
                // the table has this typeid at all.
                string strSQL = string.Format(@" If not Exists(select 1 from {0} where typeid = @typeid)
	                                              SELECT 1
                                              ELSE
	                                              SELECT 0", basetype);
                return dbHelper.ExecuteIntSQL(strSQL) == 1;
            }
        }

        private static void CheckTableName(string basetype)
        {
            // The name must start with a letter or underscore and contain only letters, digits,
            // underscores and dots. For example "ptype" and "dbo.ptype" pass, while "ptype;drop"
            // and a null name do not.
            if (!System.Text.RegularExpressions.Regex.IsMatch(basetype ?? "", @"^[A-Za-z_][A-Za-z0-9_\.]*$"))
                throw new ArgumentException("basetype");
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckDeleted(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSQL = string.Format(@" IF EXISTS(SELECT 1 FROM price WHERE id = {0})
	                                              SELECT 1
                                              ELSE
	                                              SELECT 0", id);
                // The method returns true when no price row has this id, meaning the row has been
                // deleted.
                return dbHelper.ExecuteIntSQL(strSQL) > 0 ? false : true;
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckPreview(int functionno, int detailno)
        {
            return ServerCommonLibrary.Common.CommonFunc.GetDetailLimit(functionno, detailno);
        }
    }

    [Serializable]
    public class PriceFollowDataSource : BaseReportPagerSource
    {
        public PriceFollowDataSource(string value, HashObject queryParams) : base(value, queryParams)
        { }

        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Only the first table of the procedure's result set is used. An empty table clears
            // hasData for the base pager.
            System.Data.DataTable[] dts = OperationReportProc.P_JXC_GetPriceFollowData(dbHelper, queryParams);
            System.Data.DataTable dt = dts[0];
            if (dt.Rows.Count == 0)
                base.hasData = false;
            return dt;
        }
    }

    [Serializable]
    public class PriceFollowDataSourceOther : BaseReportPagerSourceOther
    {
        public PriceFollowDataSourceOther(string value, HashObject queryParams) : base(value, queryParams)
        { }

        protected override System.Data.DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Same query as the client-side pager, but hasData is not touched here.
            System.Data.DataTable[] dts = OperationReportProc.P_JXC_GetPriceFollowData(dbHelper, queryParams);
            System.Data.DataTable dt = dts[0];
            return dt;
        }
    }
}
