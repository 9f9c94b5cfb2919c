/*
 * Serves the bill-type detail ledger report. The service picks the page title from ChoiceType and
 * hands queries to two data sources: one paged the usual way and one paged on the server. Both run
 * OperationReportProc.P_Xiwa_MemoTmp with the same params. The first also keeps a second returned
 * table as summary data and fills footer totals from it, while the other only names the footer
 * columns. The qty footer is shown only when CommonFunc.IsShowQtyFooter returns true at
 * construction.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.ReportManage.Report
{
    public class GatherBillTypeDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize, so the value is already in place during the base
            // setup.
            functionno = 1624;
            base.Initialize();

            HashObject sourceditem = new HashObject();
            sourceditem["34"] = "采购明细账本";
            sourceditem["6"] = "采购退货明细账";
            sourceditem["11"] = "销售明细账本";
            sourceditem["45"] = "销售退货明细账";
            sourceditem["9"] = "报损单明细账本";
            sourceditem["14"] = "报溢单明细账本";
            sourceditem["21"] = "调拨单明细账本";
            sourceditem["16"] = "组装与拆分单明细账本";
            sourceditem["140"] = "其他入库单明细账本";
            sourceditem["141"] = "其他出库单明细账本";
            sourceditem["57"] = "调价单明细账本";
            // ChoiceType is read as an int and turned into a string to match the keys above. For
            // example, 11 becomes "11" and the title is 销售明细账本.
            String vChoiceType = queryParams.GetValue<int>("ChoiceType").ToString();
            Context["Title"] = sourceditem.GetValue<string>(vChoiceType);
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GatherBillTypeDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GatherBillTypeDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckPreview(int functionno, int detailno)
        {
            // The functionno argument hides the inherited field, so the caller's function number
            // is checked rather than 1624.
            return CommonFunc.GetDetailLimit(functionno, detailno);
        }
    }

    [Serializable]
    public class GatherBillTypeDetailDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// Read once in the constructor. It decides whether qty joins the footer.
        /// </summary>
        bool ShowQtyFooter = false;
        public GatherBillTypeDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_Xiwa_MemoTmp(dbHelper, queryParams);
            // When the procedure returns a second table, it is kept in doSumTable for the footer
            // totals. The first table is what the grid gets.
            if (dts.Length > 1)
            {
                doSumTable = dts[1];
            }
            return dts[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // GetSumData supplies totals keyed by column name, and each footer entry pairs a
            // column with its total.
            IHashObject sumSummaryData = GetSumData();
            if(ShowQtyFooter)
            items.Add("qty", sumSummaryData["qty"]);
            items.Add("total", sumSummaryData["total"]);
            items.Add("tax_total", sumSummaryData["tax_total"]);
            items.Add("freedom14", sumSummaryData["freedom14"]);
            items.Add("freedom15", sumSummaryData["freedom15"]);
            items.Add("freedom16", sumSummaryData["freedom16"]);
        }
    }

    [Serializable]
    public class GatherBillTypeDetailDataSourceOther : BaseReportPagerSourceOther
    {
        bool ShowQtyFooter = false;

        public GatherBillTypeDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_Xiwa_MemoTmp(dbHelper, queryParams);
            // Only the first table is used here, and no summary table is kept.
            return dts[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Unlike GatherBillTypeDetailDataSource, only the column names are added here, with no
            // sum values passed.
            if (ShowQtyFooter)
                items.Add("qty");
            items.Add("total");
            items.Add("tax_total");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
    }
}
