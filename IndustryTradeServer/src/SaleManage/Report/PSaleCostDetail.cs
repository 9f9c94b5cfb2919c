/*
 * Serves a sales cost detail report. The service sets the form caption and hands the connection
 * string and query parameters to a pager source. That source calls one report procedure and keeps
 * the optional second result set in doSumTable. Its footer always shows the discount, cost and
 * profit totals, and adds quantity only when the quantity footer setting is on.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Report
{
    public class PSaleCostDetailService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["FormCaption"] = "存货销售成本详情";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new PSaleCostDetailDataSource(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new PSaleCostDetailDataSourceOther(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class PSaleCostDetailDataSource : BaseReportPagerSource
    {
        public PSaleCostDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_Xiwa_QryCostListDetail(dbHelper, (HashObject)queryParams);
            // With a single result set, doSumTable is not assigned here and keeps whatever it
            // already held.
            if (dts.Length > 1)
                //汇总查询添加外币列
                this.doSumTable = dts[1];
            return dts[0];
        }
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject ho = GetSumData();
            //入库数量不需要汇总金额和外币
            if (CommonFunc.IsShowQtyFooter())
                items.Add("qty", ho["qty"]);
            // These three totals are added whatever the quantity footer setting, so only the qty
            // item depends on it.
            items.Add("discounttotal", ho["discounttotal"]);
            items.Add("costtotal", ho["costtotal"]);
            items.Add("profittotal", ho["profittotal"]);
        }
    }
}
