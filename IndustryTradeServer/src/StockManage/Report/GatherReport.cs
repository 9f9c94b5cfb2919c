/*
 * Supplies the rows for the stock balance report in two pager forms. Both choose a procedure
 * wrapper by the IsGroup flag: product stock when it is false, batch stock when it is true. Both
 * return the first table. The client-paged source also keeps a second table, when there is one, as
 * doSumTable and fills footer values from GetSumData. The server-paged source only names the
 * footer columns. CommonFunc display settings decide which quantity footers appear.
 */
using System;
using System.Data;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using System.Web.UI;
using CommonServer.Report;
using Galbenia.Web.Script;

namespace IndustryTradeServer.StockManage.Report {
    [Serializable]
    public class GoodsStocksBalanceDataSource : BaseReportPagerSource
    {
        public GoodsStocksBalanceDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }
        protected override DataTable DoQuery(DbHelper dbHelper) {
            bool isGroup = queryParams.GetValue<bool>("IsGroup");
            DataTable[] ds = null;
            //isgroup:0商品库存 1批号库存
            if (!isGroup)
                ds = ServerCommonLibrary.Proc.OperationReportProc.P_BS_Xiwa_PkuCunList(dbHelper, queryParams);
            else
                ds = ServerCommonLibrary.Proc.OperationReportProc.P_Xiwa_PKucunPandian(dbHelper, queryParams);

            // Only when the procedure returns more than one table is the second kept as
            // doSumTable; with a single table, doSumTable is left as it was.
            if (ds.Length > 1)
                doSumTable = ds[1];
            return ds[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items) {
            IHashObject totalData = GetSumData();
            // Quantity totals are added only when quantity footers are shown, and assistant-unit
            // totals only when both settings are on; total and retailtotal are added in every
            // case.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", totalData["qty"]);
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", totalData["fzqty1"]);
                    items.Add("fzqty2", totalData["fzqty2"]);
                }                
                items.Add("qtyother", totalData["qtyother"]);
            }
            items.Add("total", totalData["total"]);
            items.Add("retailtotal", totalData["retailtotal"]);
        }
    }
    [Serializable]
    public class GoodsStocksBalanceDataSourceOther : BaseReportPagerSourceOther
    {
        public GoodsStocksBalanceDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Uses the same IsGroup choice as DoQuery, but any second result table is not kept
            // here.
            bool isGroup = queryParams.GetValue<bool>("IsGroup");
            DataTable[] ds = null;
            if (!isGroup)
                ds = ServerCommonLibrary.Proc.OperationReportProc.P_BS_Xiwa_PkuCunList(dbHelper, queryParams);
            else
                ds = ServerCommonLibrary.Proc.OperationReportProc.P_Xiwa_PKucunPandian(dbHelper, queryParams);

            return ds[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                // Column names are given without values here, and retailtotal is not among them.
                items.Add("qty");
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }
                items.Add("qtyother");
            }
            items.Add("total");
        }
    }
}
