/*
 * Builds the allocation detail report. The service fills the page context with flags for cost
 * masking, printing and GM mode, then passes the query parameters to one of two data sources, one
 * for each paging mode. The client-paged source runs the allotment detail procedure and keeps its
 * optional second table as the footer totals. It builds the footer from those totals, adding
 * quantity totals only when the system setting allows.
 */
using System;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using System.Data;
using CommonServer.Report;


namespace IndustryTradeServer.StockManage.Report
{
    public class AllocationDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Cost columns are masked with "***" for users lacking cost-view rights.
            base.Context["ViewCost"] = ServerCommonLibrary.Common.CommonFunc.CheckViewCost((int)GNFunctionCode.AllocationDetailReport) ? "" : "***";
            // Print holds whether the user has the print detail right on this report's function
            // code.
            base.Context["Print"] = ServerCommonLibrary.Common.CommonFunc.GetDetailLimit((int)GNFunctionCode.AllocationDetailReport, (int)DetailCode.Print);
            // GM is the opposite of IsCMSQ.
            base.Context["GM"] = ServerCommonLibrary.Common.CommonFunc.IsCMSQ() ? false : true;   
        }

        protected override void SetQueryParams()
        {
            // No extra parameters are set here, so the parent's query setup is used unchanged.
            base.SetQueryParams();           
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new AllocationDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new AllocationDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class AllocationDetailDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// Read once in the constructor and stored with the serializable source, so every footer
        /// built by this instance uses the same setting.
        /// </summary>
        private bool isShowQtyFooter = false;
        public AllocationDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            isShowQtyFooter = ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter();
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {        
            DataTable[] dts = OperationReportProc.P_Xiwa_AllotDetail(dbHelper, queryParams);
            // A second result table, when returned, supplies the footer totals.
            if (dts.Length > 1)                           
                doSumTable = dts[1];
            // The first table is always the grid rows; when only one table comes back, doSumTable
            // keeps whatever value it already had.
            return dts[0];
        }
             

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The total and outtotal entries are always added with values from sumData, whatever
            // the quantity setting.
            IHashObject sumData = base.GetSumData();
            items.Add("total", sumData["total"]);
            items.Add("outtotal", sumData["outtotal"]);
            // The freedom01 to freedom10 columns get footer slots with no value.
            items.Add("freedom01");
            items.Add("freedom02");
            items.Add("freedom03");
            items.Add("freedom04");
            items.Add("freedom05");
            items.Add("freedom06");
            items.Add("freedom07");
            items.Add("freedom08");
            items.Add("freedom09");
            items.Add("freedom10");


            // Quantity totals appear in the footer only when the system setting read in the
            // constructor allows it.
            if (isShowQtyFooter)
            {
                items.Add("freedom14", sumData["freedom14"]);
                items.Add("freedom15", sumData["freedom15"]);
                items.Add("freedom16", sumData["freedom16"]);
                items.Add("qty", sumData["qty"]);
                items.Add("qtyother", sumData["qtyother"]);
            }                           
        }
    }
}
