/*
 * Report data source that runs P_JXC_BuyQualityInspectionGather with the stored query parameters.
 * The first returned table is the grid data; a second table, if present, becomes the summary
 * source. AddSummaryItems then reads that summary through GetSumData and adds four quantity totals
 * to the footer, only when quantity footers are enabled.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    [Serializable]
    public class BuyQualityInspectionGatherBaseDataSource : BaseReportPagerSource
    {
        public BuyQualityInspectionGatherBaseDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] data = ServerCommonLibrary.Proc.OperationReportProc.P_JXC_BuyQualityInspectionGather(dbHelper, this.queryParams);
            // The procedure may return just one table; doSumTable is set only when a second one
            // exists.
            if (data.Length > 1)
                doSumTable = data[1];
            return data[0];
        }

        /// <summary>
        /// Aggegate 
        /// </summary>
        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            IHashObject obj = GetSumData();
            if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
            {
                // Summary values are looked up by lower-case keys, while the footer items use the
                // grid's column names.
                items.Add("qty2", obj["qty2"]);
                items.Add("InspectionQty", obj["inspectionqty"]);
                items.Add("QualifiedQty", obj["qualifiedqty"]);
                items.Add("NoQualifiedQty", obj["noqualifiedqty"]);
            }
        }
    }
}
