/*
 * Serves the receivables report for function number 1071, with cMode fixed to "V". Two data
 * sources pass the stored parameters, uncloned, to P_Xiwa_CqarTotalQuery. The memory-paged one
 * keeps the second result table for the footer and adds total, gatheringtotal and artotal only
 * when there is sum data. The server-paged one registers those three names without values. The
 * Update web method clears GatheringDate for one voucher, choosing the table by voucher type, and
 * passes a failure message on when no row changed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;




namespace IndustryTradeServer.CAManage.Report
{
    /// <summary>
    /// 应收账款报表
    /// </summary>
    public class DelayAccountReceivableService : DetailReportParentService
    {
        public override void Initialize()
        {
            // Set before base.Initialize so the base sees 1071 while it initializes.
            functionno = 1071;
            base.Initialize();
        }
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Written after the base parameters, so this report always queries with cMode "V"
            // whatever the base set.
            queryParams["cMode"] = "V";
        }

        #region GetGridData

        /// <summary>
        /// 带合计行，内存分页数据。
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
           
          return new DelayAccountReceivableDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 不带合计行，数据库分页数据
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new DelayAccountReceivableDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        [WebMethod]
        public bool Update(int vchcode,int vchtype)
        {

            string sqlStr = "";
            // Voucher type 204 is kept in DlyNdxARAPIni and every other type in dlyndx. For
            // example, vchtype 204 with vchcode 17 updates the DlyNdxARAPIni row whose VchCode is
            // 17.
            if(vchtype==204)
            {
                sqlStr = string.Format("update DlyNdxARAPIni set GatheringDate = '' where VchCode = {0}", vchcode);
            }
            else
            {
                sqlStr=string.Format("update dlyndx set GatheringDate = '' where VchCode = {0}",vchcode);
            }
            bool b=false;
            using(DbHelper dbHelper=AppUtils.CreateDBHelper())
            {
                // b is true only when at least one row was updated. When none was, !b hands the
                // failure message to CommonFunc.CheckError. The using block disposes the helper
                // either way.
                b = dbHelper.ExecuteNonQuerySQL(sqlStr) > 0;
                CommonFunc.CheckError(!b, "取消报警失败，请稍后重试。");

            }
            return b;
        }
        #endregion


    }

    #region DataSource

    [Serializable]
    public class DelayAccountReceivableDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// Holds the same parameter object given to the base; DoQuery passes it to the procedure
        /// directly, not as a copy.
        /// </summary>
        private HashObject einnerQueryParams;

        public DelayAccountReceivableDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            einnerQueryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts;
            dts = OperationReportProc.P_Xiwa_CqarTotalQuery(dbHelper, einnerQueryParams);
            // A second result table becomes doSumTable for GetSumData; otherwise the previous
            // doSumTable is kept.
            if(dts.Length > 1)
                doSumTable = dts[1];
            var mode = einnerQueryParams.GetValue<string>("cMode");
            return dts[0];
        }

        /// <summary>
        /// Blanks eight grouping and document columns in every row of the first table. It changes
        /// that table in place and returns it, so every named column must exist.
        /// </summary>
        private DataTable GroupAddItem(DataTable[] dt)
        {
            for (int i = 0; i < dt[0].Rows.Count; i++)
            {
                dt[0].Rows[i]["etypeid"] = "";
                dt[0].Rows[i]["dtypeid"] = "";
                dt[0].Rows[i]["userdefined01"] = "";
                dt[0].Rows[i]["userdefined02"] = "";
                dt[0].Rows[i]["userdefined03"] = "";
                dt[0].Rows[i]["number"] = "";
                dt[0].Rows[i]["gatheringdate"] = "";
                dt[0].Rows[i]["date"] = "";
            }
            return dt[0];
        }

        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {

            IHashObject sumNames = base.GetSumData();
            // No footer values are added when there is no sum data or it is empty.
            if (sumNames != null && sumNames.Count > 0)
            {
                items.Add("total", sumNames["total"]);
                items.Add("gatheringtotal", sumNames["gatheringtotal"]);
                items.Add("artotal", sumNames["artotal"]);
            }

        }


    }

    [Serializable]
    public class DelayAccountReceivableDataSourceOther : BaseReportPagerSourceOther
    {
        private HashObject einnerQueryParams;

        public DelayAccountReceivableDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            einnerQueryParams = queryParams;
        }

        /// <summary>
        /// Registers the footer column names without values, matching the totals data source's
        /// three columns.
        /// </summary>
        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            items.Add("total");
            items.Add("gatheringtotal");
            items.Add("artotal");

        }

        protected override DataTable DoExQuery( DbHelper dbHelper)
        {

            DataTable[] dts;
            // Only the first result table is returned; any totals table from the procedure is
            // ignored here.
            dts = OperationReportProc.P_Xiwa_CqarTotalQuery(dbHelper, einnerQueryParams);
            string mode = einnerQueryParams.GetValue<string>("cMode");
            return dts[0];
        }

        /// <summary>
        /// Same column blanking as the memory-paged data source: it works in place on the first
        /// table and needs each named column to exist.
        /// </summary>
        private DataTable GroupAddItem(DataTable[] dt)
        {
            for (int i = 0; i < dt[0].Rows.Count; i++)
            {
                dt[0].Rows[i]["etypeid"] = "";
                dt[0].Rows[i]["dtypeid"] = "";
                dt[0].Rows[i]["userdefined01"] = "";
                dt[0].Rows[i]["userdefined02"] = "";
                dt[0].Rows[i]["userdefined03"] = "";
                dt[0].Rows[i]["number"] = "";
                dt[0].Rows[i]["gatheringdate"] = "";
                dt[0].Rows[i]["date"] = "";
            }
            return dt[0];
        }
    }

    #endregion
}
