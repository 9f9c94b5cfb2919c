/*
 * Serves the sales discount totals report. Initialization sets the function number before the base
 * initialization and passes the caption and query parameters to Context. Both data sources run the
 * same procedure. The client-paged source takes footer values from the procedure's second table,
 * while the server-paged one only registers the footer column names. The quantity footer is added
 * only when CommonFunc.IsShowQtyFooter returns true.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    public class GoodAgioTotalService : BaseReportService
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize so the base initialization sees this function
            // number.
            base.functionno = 1658;
            base.Initialize();
            Context["FormCaption"] = "销售折扣统计";
            // Read after base.Initialize, so the client gets queryParams as the base left it.
            Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodAgioTotalDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(Galbenia.Web.Script.HashObject queryParams)
        {
            return new GoodAgioTotalDataSourceOther(AppUtils.ConnectionString, queryParams); 
        }
    }

    [Serializable]
    public class GoodAgioTotalDataSource : BaseReportPagerSource
    {
        public GoodAgioTotalDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] returnData = OperationReportProc.P_Xiwa_GoodsAgioTotal(dbHelper, queryParams);
            // A second table, when returned, becomes doSumTable for the footer; with only one
            // table, doSumTable is left unchanged.
            if (returnData.Length > 1)
                this.doSumTable = returnData[1];
            return returnData[0];
        }

        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            // Footer values are read from GetSumData by column name. Every column except qty is
            // always added, and qty depends on the footer setting.
            IHashObject sumData = GetSumData();
            if(CommonFunc.IsShowQtyFooter())
                items.Add("qty", sumData["qty"]);
            items.Add("total", sumData["total"]);
            items.Add("discounttotal", sumData["discounttotal"]);
            items.Add("discount", sumData["discount"]);
            items.Add("taxtotal", sumData["taxtotal"]);
            items.Add("tax_total", sumData["tax_total"]);
            items.Add("costtotal", sumData["costtotal"]);
            items.Add("profit", sumData["profit"]);
            items.Add("dtpercent", sumData["dtpercent"]);
            items.Add("profitpercent", sumData["profitpercent"]);
        }
    }

    [Serializable]
    public class GoodAgioTotalDataSourceOther : BaseReportPagerSourceOther
    {
        public GoodAgioTotalDataSourceOther(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] returnData = OperationReportProc.P_Xiwa_GoodsAgioTotal(dbHelper, queryParams);
            return returnData[0];
        }

        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            // The same column list and qty rule as the client-paged source, but only the names are
            // registered, with no values.
            if (CommonFunc.IsShowQtyFooter())
                items.Add("qty");
            items.Add("total");
            items.Add("discounttotal");
            items.Add("discount");
            items.Add("taxtotal");
            items.Add("tax_total");
            items.Add("costtotal");
            items.Add("profit");
            items.Add("dtpercent");
            items.Add("profitpercent");
        }
    }
}
