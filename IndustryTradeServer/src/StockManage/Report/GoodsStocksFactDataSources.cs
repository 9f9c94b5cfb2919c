/*
 * Holds two pairs of report data sources over the same stock query, P_BS_Jxc_GetGoodsStocksFact,
 * with no service class of its own. In each pair, the client-paged source returns the first result
 * table and keeps a second one as totals, and the server-paged source returns only the first table
 * and names its footer columns. The pairs differ only in their footers. The first pair shows qty
 * and qtyother, plus the assistant quantities fzqty1 and fzqty2 when that footer setting is also
 * on, and the second pair shows qty alone. Every footer depends on CommonFunc.IsShowQtyFooter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.StockManage.Report
{
    [Serializable]
    public class GoodsStocksFactDataSource1 : BaseReportPagerSource
    {
        public GoodsStocksFactDataSource1(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Stores the parameters in the queryParams field after the base constructor has also
            // received them.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_BS_Jxc_GetGoodsStocksFact(dbHelper, this.queryParams);
            // The second table, when returned, becomes doSumTable; the first is always returned as
            // the grid rows.
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }

        #region 加入合计

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            HashObject sumData = GetSumData();

            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumData["qty"]);
                items.Add("qtyother", sumData["qtyother"]);
                // Nested inside the quantity check, so the assistant quantities appear only when
                // both settings are on; with the quantity footer off, this check is never made.
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", sumData["fzqty1"]);
                    items.Add("fzqty2", sumData["fzqty2"]);
                }
            }
        }
        #endregion
    }
    [Serializable]
    public class GoodsStocksFactDataSource1Other : BaseReportPagerSourceOther
    {
        public GoodsStocksFactDataSource1Other(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_BS_Jxc_GetGoodsStocksFact(dbHelper, this.queryParams);
            return tables[0];
        }

        #region 加入合计
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                items.Add("qtyother");

                // Matches the nesting of the client-paged source, so both paging modes show the
                // same footer columns.
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }
            }
        }
        #endregion
    }
    [Serializable]
    public class GoodsStocksFactDataSource2 : BaseReportPagerSource
    {
        public GoodsStocksFactDataSource2(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Same query and same handling of the results as the first pair; only the footer
            // differs.
            DataTable[] tables = OperationReportProc.P_BS_Jxc_GetGoodsStocksFact(dbHelper, this.queryParams);
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }

        #region 加入合计
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            HashObject sumData = GetSumData();

            if (CommonFunc.IsShowQtyFooter())
            {
                // Only qty is totalled for this source, and nothing at all when the quantity
                // footer is off.
                items.Add("qty", sumData["qty"]);
            }
        }
        #endregion
    }
    [Serializable]
    public class GoodsStocksFactDataSource2Other : BaseReportPagerSourceOther
    {
        public GoodsStocksFactDataSource2Other(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_BS_Jxc_GetGoodsStocksFact(dbHelper, this.queryParams);
            return tables[0];
        }

        #region 加入合计
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                // Names qty only, matching the client-paged source of this pair.
                items.Add("qty");
            }
        }
        #endregion
    }
}
