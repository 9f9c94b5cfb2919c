/*
 * Supplies the client-paged rows for the opening consignment stock report. The query runs the
 * P_XIWA_IniGoodsCom procedure, keeps its first table as the grid rows and its optional second
 * table as the totals, and the footer later reads those totals back through the base class's
 * GetSumData.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using CommonServer.Report;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;
    using Galbenia.XiWa.Script;
    using Galbenia.Web.Script;

    [Serializable]
    public class IniGoodsStocksComGroupPagerSource : BaseReportPagerSource
    {
        public IniGoodsStocksComGroupPagerSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.SetQueryParams(queryParams);
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tableArray = OperationReportProc.P_XIWA_IniGoodsCom(dbHelper, this.queryParams);
            // The second result set, when returned, holds the totals. With only one table,
            // doSumTable is not assigned here.
            if (tableArray.Length > 1)
            {
                this.doSumTable = tableArray[1];
            }
            return tableArray[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = base.GetSumData();
            // Quantity and assistant-quantity footers are added only when their display settings
            // are on, while total and settletotal are always added. The assistant totals are read
            // with lower-case keys (fzqty1) and registered as fzQty1.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumData["qty"]);
            }
            if (CommonFunc.IsShowAssistantQtyFooter())
            {
                items.Add("fzQty1", sumData["fzqty1"]);
                items.Add("fzQty2", sumData["fzqty2"]);
            }
            items.Add("total", sumData["total"]);
            items.Add("settletotal", sumData["settletotal"]);
        }
    }
}
