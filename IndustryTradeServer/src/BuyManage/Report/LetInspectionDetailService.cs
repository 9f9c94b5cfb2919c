/*
 * Supplies a detail report whose rows come from the P_JXC_LetInspectionDetail procedure. Extra
 * user-defined and free columns are registered for document type 146 at start-up. The client-paged
 * source keeps the procedure's second table as its totals and fills the footer with those values.
 * The server-paged source only names the footer columns, without values. Both footers are filled
 * only when CommonFunc.IsShowQtyFooter returns true.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BuyManage.Report
{
    public class LetInspectionDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Registers the extra columns after base initialization. The numeric arguments are
            // passed unchanged to the base helpers.
            AddUserDefineColumnByVchtype(146, 1, 16);
            AddFreedomColumnByVchtype(146, 0);
        }
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new LetInspectionDetailDataSource(AppUtils.ConnectionString, queryParams);

        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new LetInspectionDetailDataSourceOther(AppUtils.ConnectionString, queryParams);

        }
    }

    [Serializable]
    public class LetInspectionDetailDataSource : BaseReportPagerSource
    {
        public LetInspectionDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.P_JXC_LetInspectionDetail(dbHelper, queryParams);
            // The totals table is optional. When the procedure returns a single table, doSumTable
            // keeps whatever value it already had.
            if (result.Length > 1)
                doSumTable = result[1];
            return result[0];
        }
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Reads the totals once and copies each listed field into the footer. The footer keys
            // Qty3 to Qty6 are capitalized while the matching lookup keys are lower-case.
            IHashObject getSumData = GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", getSumData["qty"]);
                items.Add("inspectionqty", getSumData["inspectionqty"]);
                items.Add("intostockqty", getSumData["intostockqty"]);
                items.Add("jsqty", getSumData["jsqty"]);
                items.Add("Qty3", getSumData["qty3"]);
                items.Add("Qty4", getSumData["qty4"]);
                items.Add("Qty5", getSumData["qty5"]);
                items.Add("Qty6", getSumData["qty6"]);
                items.Add("userdefined14", getSumData["userdefined14"]);
                items.Add("userdefined15", getSumData["userdefined15"]);
                items.Add("userdefined16", getSumData["userdefined16"]);
                items.Add("freedom14", getSumData["freedom14"]);
                items.Add("freedom15", getSumData["freedom15"]);
                items.Add("freedom16", getSumData["freedom16"]);
            }
        }
    }

    [Serializable]
    public class LetInspectionDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public LetInspectionDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.P_JXC_LetInspectionDetail(dbHelper, queryParams);
            return result[0];
        }
        /// <summary>
        /// Adds the same column names as the client-paged footer but no values, since this source
        /// never stores the procedure's second table.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                items.Add("inspectionqty");
                items.Add("intostockqty");
                items.Add("jsqty");
                items.Add("Qty3");
                items.Add("Qty4");
                items.Add("Qty5");
                items.Add("Qty6");
                items.Add("userdefined14");
                items.Add("userdefined15");
                items.Add("userdefined16");
                items.Add("freedom14");
                items.Add("freedom15");
                items.Add("freedom16");
            }
        }
    }
}
