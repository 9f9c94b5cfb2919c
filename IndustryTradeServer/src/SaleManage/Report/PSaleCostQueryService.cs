/*
 * Builds the 销售按单毛利表 report page. Initialize fills the page context with the caption, the query
 * parameters and the document-type option list. The service then hands out one of two data
 * sources, and both run OperationReportProc.P_Xiwa_QryCostList. PSaleCostQueryDataSource returns
 * the first result table as rows and keeps an optional second table for its footer totals.
 * PSaleCostQueryDataSourceOther, used for server-side paging, returns only the first table and
 * names the footer columns without values.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa;

namespace IndustryTradeServer.SaleManage.Report {
    public class PSaleCostQueryService : DetailReportParentService {

        public override void Initialize() {
            base.Initialize();
            context["FormCaption"] = "销售按单毛利表";
            context["queryParams"] = queryParams;
            context["vchtypeList"] = "0=全部单据,1=销售单,2=销售退货单,3=委托结算单";
            // The whole list is replaced rather than appended to, so option 4 (销售发票) appears only
            // when the invoice plugin check passes.
            if (CommonFunc.HasInvoiceOpenAcoountPlugin())
                context["vchtypeList"] = "0=全部单据,1=销售单,2=销售退货单,3=委托结算单,4=销售发票";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams) {
            // Both factories pass pageParams to the data source, not the queryParams argument they
            // receive.
            return new PSaleCostQueryDataSource(AppUtils.ConnectionString, pageParams);
        }

        // 分页方式访问
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
            return new PSaleCostQueryDataSourceOther(AppUtils.ConnectionString, pageParams);
        }

    }

    [Serializable]
    public class PSaleCostQueryDataSource : BaseReportPagerSource {
        public PSaleCostQueryDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper) {
            DataTable[] dtTables = OperationReportProc.P_Xiwa_QryCostList(dbHelper, this.queryParams);
            // When the procedure returns a second result table, it becomes doSumTable for the
            // footer; with a single table no sum table is set here.
            if (dtTables.Length > 1)
                this.doSumTable = dtTables[1];
            return dtTables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items) {
            IHashObject sumData = GetSumData();
            items.Add("total", sumData["total"]);
            items.Add("debittotal", sumData["debittotal"]);
            items.Add("costtotal", sumData["costtotal"]);
            items.Add("profittotal", sumData["profittotal"]);
        }
    }

    [Serializable]
    public class PSaleCostQueryDataSourceOther : BaseReportPagerSourceOther {
        public PSaleCostQueryDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper) {
            DataTable[] dtTables = OperationReportProc.P_Xiwa_QryCostList(dbHelper, this.queryParams);
            return dtTables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items) {
            items.Add("total");
            items.Add("costtotal");
            items.Add("profittotal");
            items.Add("debittotal");
        }
    }

}
