/*
 * Server-paged counterpart of the area sales source. DoExQuery sets lMode from IsGroup the same
 * way and runs the same gather procedure, but returns only the first result table. AddSummaryItems
 * registers the footer column names without values, unlike the client-paged source, which passes
 * values read from its summary table.
 */
using System;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Report
{
    [Serializable]
    public class AreaSaleStatusPostSourceOther : BaseReportPagerSourceOther
    {
        private string[] colTotal;
        private string[] colCost;
        public AreaSaleStatusPostSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.colTotal = new string[] { };
            this.colCost = new string[] { };
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            Boolean IsGroup = queryParams.GetValue<Boolean>("IsGroup");
            queryParams["lMode"] = 0;
            if (IsGroup) queryParams["lMode"] = 1;

            DataTable[] dtTemp = OperationReportProc.QuerySaleAreaGather(dbHelper, queryParams);
            // Any second result table the procedure returns is discarded here, since this source
            // keeps no summary table.
            return dtTemp[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // qty is registered only when CommonFunc.IsShowQtyFooter returns true; the remaining
            // names are always registered.
            if (CommonFunc.IsShowQtyFooter()) 
                items.Add("qty");
            items.Add("total");
            items.Add("tax_total");
            items.Add("costtotal");
            items.Add("taxtotal");
            items.Add("profittotal");
            items.Add("rate");
            items.Add("rate2");
            items.Add("zqtotal");

        }
    }
}
