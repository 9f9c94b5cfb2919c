/*
 * Supplies the area sales report grid from a stored query. DoQuery turns the boolean IsGroup
 * parameter into lMode and calls OperationReportProc.QuerySaleAreaGather. It returns the first
 * result table as grid rows and, when a second table comes back, keeps it as the base class's
 * summary table. AddSummaryItems reads that summary through GetSumData and adds a footer value for
 * each amount and rate column, adding qty only when the quantity footer is switched on.
 */
using System;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Report
{
    [Serializable]
    public class AreaSaleStatusPostSource : BaseReportPagerSource
    {
        private string[] colTotal;
        private string[] colCost;
        public AreaSaleStatusPostSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.colTotal = new string[] { };
            this.colCost = new string[] { };
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            Boolean IsGroup = queryParams.GetValue<Boolean>("IsGroup");
            // lMode is written into the shared queryParams object, so it reaches the procedure
            // with the other filters: a false or missing IsGroup gives 0 and true gives 1.
            queryParams["lMode"] = 0;
            if (IsGroup) queryParams["lMode"] = 1;

            DataTable[] dtTemp = OperationReportProc.QuerySaleAreaGather(dbHelper, queryParams);
            // doSumTable is assigned only when the procedure returned a second result set; with a
            // single table it is left untouched.
            if (dtTemp.Length > 1)
                base.doSumTable = dtTemp[1];
            return dtTemp[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = base.GetSumData();
            // The qty footer depends on CommonFunc.IsShowQtyFooter, while the other eight footer
            // items are always added from the same summary row.
            if (CommonFunc.IsShowQtyFooter())
            items.Add("qty", sumData["qty"]);
            items.Add("total", sumData["total"]);
            items.Add("tax_total", sumData["tax_total"]);
            items.Add("costtotal", sumData["costtotal"]);
            items.Add("taxtotal", sumData["taxtotal"]);
            items.Add("profittotal", sumData["profittotal"]);
            items.Add("rate", sumData["rate"]);
            items.Add("rate2", sumData["rate2"]);
            items.Add("zqtotal", sumData["zqtotal"]);

          

        }
    }
}
