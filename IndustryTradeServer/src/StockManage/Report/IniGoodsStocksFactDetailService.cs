/*
 * Backs a detail report built from P_XIWA_IniGoodsStocksFactDetail. Initialize sets FunNo in
 * PageParams before the base setup, then puts a fixed caption and the query parameters into
 * Context. The two data sources share the same footer rules. qty and qtyother need the qty footer
 * flag, fzqty1 and fzqty2 also need the assistant footer flag, and freedom14 to freedom16 are
 * always present. The client-paged source fills these footer values from the sum table, while the
 * server-pager source lists only the keys.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    public class IniGoodsStocksFactDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
			// Written into PageParams before base.Initialize so the base setup can read FunNo
			// 211301.
			PageParams["FunNo"] = 211301;
            base.Initialize();
            Context["FormCaption"] = "期初实物库存结存单明细表";
            // Exposes queryParams as they stand after base.Initialize.
            Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new IniGoodsStocksFactDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new IniGoodsStocksFactDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class IniGoodsStocksFactDetailDataSource : BaseReportPagerSource
    {
        public IniGoodsStocksFactDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] ret = OperationReportProc.P_XIWA_IniGoodsStocksFactDetail(dbHelper, (HashObject)queryParams);
            // A second result table, when returned, becomes doSumTable for the footer values. With
            // only one table it is left unset.
            if (ret.Length > 1)
                doSumTable = ret[1];
            return ret[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject vL_SUM = GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", vL_SUM["qty"]);
                items.Add("qtyother", vL_SUM["qtyother"]);
                // Assistant quantities need both flags. Example: qty footer on and assistant
                // footer off gives qty, qtyother and the three freedom totals.
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", vL_SUM["fzqty1"]);
                    items.Add("fzqty2", vL_SUM["fzqty2"]);
                }
            }
            // These three totals are added whatever the footer flags say.
            items.Add("freedom14", vL_SUM["freedom14"]);
            items.Add("freedom15", vL_SUM["freedom15"]);
            items.Add("freedom16", vL_SUM["freedom16"]);
        }
    }

    [Serializable]
    public class IniGoodsStocksFactDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public IniGoodsStocksFactDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] ret = OperationReportProc.P_XIWA_IniGoodsStocksFactDetail(dbHelper, (HashObject)queryParams);
            return ret[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                // Same columns and flag rules as the client-paged source, but registered as keys
                // only.
                items.Add("qty");
                items.Add("qtyother");
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }
            }
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
    }
}
