/*
 * Server-paged data source for the allocation detail report. It runs the allotment detail
 * procedure and returns only its first table as the grid rows. It also lists the footer summary
 * columns, including the quantity columns only when the quantity footer setting was on at
 * construction.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using System.Data.SqlClient;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    [Serializable()]
    public class AllocationDetailDataSourceOther : BaseReportPagerSourceOther
    {

        private bool isShowQtyFooter = false;
        public AllocationDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // The setting is read once when the object is built, so a later change to it does not
            // alter the summary items of an existing instance.
            isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.P_Xiwa_AllotDetail(dbHelper, queryParams);
            return result[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            items.Add("total");
            items.Add("outtotal");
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
            // With the flag off, only total, outtotal and freedom01 to freedom10 are declared as
            // summary columns.
            if (isShowQtyFooter)
            {
                items.Add("freedom14");
                items.Add("freedom15");
                items.Add("freedom16");
                items.Add("qty");
                items.Add("qtyother");
            }
        }

    }
}
