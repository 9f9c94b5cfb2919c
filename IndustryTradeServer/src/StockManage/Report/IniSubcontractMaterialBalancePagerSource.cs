/*
 * Supplies the grid rows for the opening subcontract material balance report by running
 * P_XIWA_IniSubcontractMaterialBalance with the query parameters, and adds quantity and amount
 * totals to the footer.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using System;
    using System.Data;
    using Galbenia.Web.Script;
    using Galbenia.XiWa.Script;
    using CommonServer.Report;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;

    [Serializable]
    public class IniSubcontractMaterialBalancePagerSource : BaseReportPagerSource
    {
        public IniSubcontractMaterialBalancePagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            SetQueryParams(queryParams);
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            System.Data.DataTable[] t = OperationReportProc.P_XIWA_IniSubcontractMaterialBalance(dbHelper, this.queryParams);
            // doSumTable is replaced only when the procedure returns a second table; with a single
            // table it keeps its earlier value.
            if (t.Length > 1) this.doSumTable = t[1];
            return t[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = this.GetSumData();
            // The qty total appears only when the quantity footer setting is on, while the total
            // amount is added in every case.
            if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
            {             
                items.Add("qty", sumData["qty"]);
            }
            items.Add("total", sumData["total"]);
        }
    }
}
