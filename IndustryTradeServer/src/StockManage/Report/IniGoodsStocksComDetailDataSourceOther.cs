/*
 * Server-paged counterpart of IniGoodsStocksComDetailDataSource. It runs the same procedure with
 * the same parameters but returns only the first table and keeps no totals table. AddSummaryItems
 * names the same footer columns, under the same switches, without passing any values.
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
    public class IniGoodsStocksComDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public IniGoodsStocksComDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_IniGoodsStocksComDetail(dbHelper, queryParams);
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                // qty needs only the quantity-footer switch; fzqty1 and fzqty2 need that switch
                // together with the assistant-quantity switch.
                items.Add("qty");
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }
            }
            items.Add("total");
            items.Add("settletotal");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
    }
}
