/*
 * Feeds the initial physical stock report from P_XIWA_IniGoodsFact. DoQuery returns the first
 * table and keeps a second one, when present, in doSumTable. AddSummaryItems builds the footer
 * from GetSumData according to the two footer switches.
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
    /// <summary>
    /// 进销存-期初统计-期初库存余额结存统计报表Pager类
    /// </summary>
    [Serializable]
    public class IniGoodsStocksFactGroupPagerSource : BaseReportPagerSource
    {
        public IniGoodsStocksFactGroupPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.SetQueryParams(queryParams);
        }

        /// <summary>
        /// 执行框架默认查询方法(一般情况下使用此方法查询数据)
        /// </summary>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_IniGoodsFact(dbHelper, queryParams);
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            HashObject summaryData = base.GetSumData();
            // Here, unlike the consignment detail source, the assistant-quantity footer does not
            // depend on the quantity-footer switch. The items are named fzQty1 and fzQty2, while
            // their values come from the lowercase fzqty1 and fzqty2 keys.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", summaryData["qty"]);
                items.Add("qtyother", summaryData["qtyother"]);
            }
            if (CommonFunc.IsShowAssistantQtyFooter())
            {
                items.Add("fzQty1", summaryData["fzqty1"]);
                items.Add("fzQty2", summaryData["fzqty2"]);
            }
        }
    }
}
