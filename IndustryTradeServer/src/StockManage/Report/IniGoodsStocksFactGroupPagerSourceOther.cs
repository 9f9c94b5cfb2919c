/*
 * Server-paged variant of IniGoodsStocksFactGroupPagerSource. DoExQuery runs P_XIWA_IniGoodsFact
 * and returns only its first table, ignoring any totals table. AddSummaryItems names the footer
 * columns without values.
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
    public class IniGoodsStocksFactGroupPagerSourceOther : BaseReportPagerSourceOther
    {
        public IniGoodsStocksFactGroupPagerSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.SetQueryParams(queryParams);
        }

        /// <summary>
        /// 执行框架默认查询方法(一般情况下使用此方法查询数据)
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_IniGoodsFact(dbHelper, queryParams);
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // qty and qtyother follow the quantity-footer switch, and fzQty1 and fzQty2 follow the
            // assistant-quantity switch, each independently, using the same mixed-case names as
            // the other source.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                items.Add("qtyother");
            }
            if (CommonFunc.IsShowAssistantQtyFooter())
            {
                items.Add("fzQty1");
                items.Add("fzQty2");
            }
        }
    }
}
