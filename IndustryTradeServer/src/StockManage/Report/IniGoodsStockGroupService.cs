/*
 * Opening stock report. The service sets the title, builds the warehouse tree for the page, and
 * records whether permission 2121 is granted so the page can offer the detail view. Both data
 * sources call P_XIWA_IniGoodsStockGroup. The client-paged source keeps the second table and fills
 * the footer with its values; the server-paged source names the same footer fields without values.
 * Quantity and assistant-quantity footers depend on the two CommonFunc settings, while total is
 * always included.
 */
using System;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    public class IniGoodsStockGroupService : IniGoodsParentService //期初库存表
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["title"] = "期初库存表";
            this.Context["tvDataSource"] = CreateTreeNode("stock");
            this.Context["IsShowDetail"] = CommonFunc.GetLimit(2121);
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new IniGoodsStockGroupPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new IniGoodsStockGroupPagerSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class IniGoodsStockGroupPagerSource : BaseReportPagerSource
    {
        public IniGoodsStockGroupPagerSource(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            this.SetQueryParams(queryParams);
        }
        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_XIWA_IniGoodsStockGroup(dbHelper, queryParams);

            // A second result table, when present, supplies the footer values read through
            // GetSumData.
            if (dts.Length > 1)
                doSumTable = dts[1];

            return dts[0];
        }

        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            IHashObject values = GetSumData();
            // Each footer group is added only when its own setting is on, and the two settings are
            // checked independently.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", values["qty"]);
                items.Add("qtyother", values["qtyother"]);
            }
            if (CommonFunc.IsShowAssistantQtyFooter())
            {
                items.Add("fzQty1", values["fzqty1"]);
                items.Add("fzQty2", values["fzqty2"]);
            }
            // The total footer is added whatever the two settings say.
            items.Add("total", values["total"]);
        }
    }

    [Serializable]
    public class IniGoodsStockGroupPagerSourceOther : BaseReportPagerSourceOther
    {
        public IniGoodsStockGroupPagerSourceOther(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            this.SetQueryParams(queryParams);
        }

        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_XIWA_IniGoodsStockGroup(dbHelper, queryParams);
            // Only the main table is returned; no summary table is kept.
            return dts[0];
        }
        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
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
            // As in the client-paged source, total is always named in the footer.
            items.Add("total");
        }
    }
}
