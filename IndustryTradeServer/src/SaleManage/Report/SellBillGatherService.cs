/*
 * Serves the sales invoice summary report. SetQueryParams adds Filter = 0 after the base
 * parameters. Initialize sets the title and tells the page whether cMode is "C", and GetGridData
 * hands the parameters to a client-paged source. That source calls P_Xiwa_InvoiceStat, returns the
 * first result table and keeps a second one, when present, as the totals behind the three footer
 * cells. GetLimit exposes CommonFunc.GetLimit(1865) to the page.
 */
using System;
using System.Data;
using System.Web;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

using CommonServer.Report;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary;

namespace IndustryTradeServer.SaleManage.Report
{
    public class SellBillGatherService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["Title"] = "销售开票汇总表";
            // True only when cMode equals "C" exactly; the string comparison is case-sensitive.
            this.Context["IsClientType"] = (queryParams.GetValue<string>("cMode") == "C");
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new SellBillGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 设置查询参数
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();

            // Written after base.SetQueryParams, so Filter is 0 for every query from this service.
            queryParams["Filter"] = 0;
        }

        [WebMethod]
        public bool GetLimit()
        {
            // The initial true is overwritten on the next line, so the result is always that of
            // CommonFunc.GetLimit(1865).
            bool res = true;
            res = CommonFunc.GetLimit(1865);
            return res;
        }
    }

    [Serializable]
    public class SellBillGatherDataSource : BaseReportPagerSource
    {
        public SellBillGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_Xiwa_InvoiceStat(dbHelper, this.queryParams as HashObject);
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }

        /// <summary>
        /// 按过滤条件来查出数据
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        private DataTable FilterTable(DataTable dt, int filter)
        {
            DataTable result = new DataTable();
            DataView dv = new DataView();

            dt.TableName = "Gather";
            dv.Table = dt;
            dv.AllowDelete = true;
            dv.AllowEdit = true;
            dv.AllowNew = true;
            dv.RowFilter = string.Format("isover = {0}", filter);

            return dv.ToTable();
        }

        #region 加入合计
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            HashObject sumData = GetSumData();
            // Reads total1, total2 and total3 by name from the totals data, which comes from the
            // second result table of P_Xiwa_InvoiceStat.
            items.Add("total1", sumData["total1"]);
            items.Add("total2", sumData["total2"]);
            items.Add("total3", sumData["total3"]);
        }
        #endregion
    }
}
