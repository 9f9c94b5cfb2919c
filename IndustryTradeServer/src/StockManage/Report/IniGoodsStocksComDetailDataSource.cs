/*
 * Supplies rows for the initial consignment balance detail report by calling
 * P_XIWA_IniGoodsStocksComDetail. DoQuery returns the first result table and keeps a second one,
 * when present, in doSumTable. AddSummaryItems picks footer values by column name from GetSumData.
 */
using System;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    [Serializable]
    public class IniGoodsStocksComDetailDataSource : BaseReportPagerSource
    {
        public IniGoodsStocksComDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_IniGoodsStocksComDetail(dbHelper, queryParams);
            // When the procedure returns only one table, doSumTable keeps whatever it held before.
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            HashObject summaryData = base.GetSumData();
            // fzqty1 and fzqty2 are shown only when both the quantity footer and the
            // assistant-quantity footer are on. The total, settletotal and freedom14 to freedom16
            // columns are always added.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", summaryData["qty"]);
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", summaryData["fzqty1"]);
                    items.Add("fzqty2", summaryData["fzqty2"]);
                }
            }
            items.Add("total", summaryData["total"]);
            items.Add("settletotal", summaryData["settletotal"]);
            items.Add("freedom14", summaryData["freedom14"]);
            items.Add("freedom15", summaryData["freedom15"]);
            items.Add("freedom16", summaryData["freedom16"]);
        }
    }
}
