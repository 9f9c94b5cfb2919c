/*
 * Server-paged variant of the same report. It runs the same procedure but returns only the first
 * table, and its footer registers which columns to total by name instead of passing ready-made
 * values.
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
    public class IniGoodsStocksComGroupPagerSourceOther : BaseReportPagerSourceOther
    {
        public IniGoodsStocksComGroupPagerSourceOther(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.SetQueryParams(queryParams);
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Any second result set is dropped here, so this path never takes totals from the
            // procedure.
            return OperationReportProc.P_XIWA_IniGoodsCom(dbHelper, this.queryParams)[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Uses the same display-setting checks and the same column names as the client-paged
            // source, so both footers list the same columns.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
            }
            if (CommonFunc.IsShowAssistantQtyFooter())
            {
                items.Add("fzQty1");
                items.Add("fzQty2");
            }
            items.Add("total");
            items.Add("settletotal");
        }
    }
}
