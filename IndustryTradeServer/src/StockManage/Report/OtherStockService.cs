/*
 * Builds two report screens from stored procedures: a gathered report backed by
 * P_Xiwa_InOutStockBill and a detail report of opening stock balances backed by
 * P_XIWA_IniGoodsStocksDetail. Each service gives the grid one of two data sources. The
 * client-paged source's DoQuery keeps the procedure's second result table as footer totals. The
 * server-paged source keeps only the first table and names its footer columns without values.
 * Quantity footers appear only when CommonFunc.IsShowQtyFooter allows them, and the detail report
 * adds the fzqty pair only when IsShowAssistantQtyFooter also allows it.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;


namespace IndustryTradeServer.StockManage.Report
{
    public class OtherStockService : GatherReportParentService
    {

        public override void Initialize()
        {
            base.Initialize();
            // ViewCost is "***" when CheckViewCost(1833) returns false and an empty string when it
            // returns true.
            Context["ViewCost"] = CommonFunc.CheckViewCost(1833) ? "" : "***";
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // This runs after the base call, so the fixed "00000" replaces whatever
            // base.SetQueryParams put under PTypeId.
            queryParams["PTypeId"] = "00000";
        }


        #region 报表SQL预存运行。

        /// <summary>
        /// Both grid sources get the same connection string and query params and call the same
        /// procedure; they differ only in paging and in how the footer is filled.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new OtherStockDataSource(AppUtils.ConnectionString, queryParams);
        }
        /// <summary> 服务器分页 获取报表数据 </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new OtherStockDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        #endregion


    }
    
    [Serializable]
    public class OtherStockDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// This is read once in the constructor, so the qty footer follows the setting at
        /// construction time, not at summary time.
        /// </summary>
        private bool isShowQtyFooter = false;

        public OtherStockDataSource(String value, HashObject queryParams)
            : base(value, queryParams)
        {
            isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] table = OperationReportProc.P_Xiwa_InOutStockBill(dbHelper, (HashObject)queryParams);
            // The procedure may return more than one table. A second table, when there is one,
            // becomes doSumTable for GetSumData, and table[0] is returned as the grid rows.
            if (table.Length > 1)
                doSumTable = table[1];
            return table[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Footer values are looked up in the summary row. qty is added only when the quantity
            // footer is on; the three totals are added every time.
            IHashObject sumRow = GetSumData();
            if (isShowQtyFooter)
                items.Add("qty", sumRow["qty"]);
            items.Add("total", sumRow["total"]);
            items.Add("feetotal", sumRow["feetotal"]);
            items.Add("alltotal", sumRow["alltotal"]);
        }
    }
    [Serializable]
    public class OtherStockDataSourceOther : BaseReportPagerSourceOther
    {
        private bool isShowQtyFooter = false;
        public OtherStockDataSourceOther(String value, HashObject queryParams)
            : base(value, queryParams)
        {
           isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first result table is used here, and this source's footer items carry
            // column names without values.
            DataTable[] table = OperationReportProc.P_Xiwa_InOutStockBill(dbHelper, (HashObject)queryParams);
            return table[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {

            if (isShowQtyFooter)
                items.Add("qty");
            items.Add("total");
            items.Add("feetotal");
            items.Add("alltotal");
        }
    }


    public class IniGoodsStocksDetailService : DetailReportParentService
    {

        #region //初始化//

        public override void Initialize()
        {
            // FunNo goes into PageParams before the base call, so base.Initialize can already read
            // it.
            PageParams["FunNo"] = 211201;
            base.Initialize();
            Context["FormCaption"] = "期初库存结存单明细表";
            Context["queryParams"] = queryParams;
        }


        #endregion

        #region 报表SQL预存运行。

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new IniGoodsStocksDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary> 服务器分页 获取报表数据 </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new IniGoodsStocksDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

         
        #endregion

    }
    [Serializable]
    public class IniGoodsStocksDetailDataSource : BaseReportPagerSource
    {
        public IniGoodsStocksDetailDataSource(String value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] table = OperationReportProc.P_XIWA_IniGoodsStocksDetail(dbHelper, (HashObject)queryParams);
            if (table.Length > 1)
                doSumTable = table[1];
            return table[0];
        }


        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumRow = GetSumData();
            // Unlike OtherStockDataSource, these flags are read on each call. Example: with the
            // qty footer on and assistant off, the footer shows qty, qtyother, total and
            // freedom14–16. With the qty footer off, fzqty1/fzqty2 are hidden too, because that
            // check is nested.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumRow["qty"]);
                items.Add("qtyother", sumRow["qtyother"]);
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", sumRow["fzqty1"]);
                    items.Add("fzqty2", sumRow["fzqty2"]);
                }
            }
            items.Add("total", sumRow["total"]);
            items.Add("freedom14", sumRow["freedom14"]);
            items.Add("freedom15", sumRow["freedom15"]);
            items.Add("freedom16", sumRow["freedom16"]);
        }
    }
    [Serializable]
    public class IniGoodsStocksDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public IniGoodsStocksDetailDataSourceOther(String value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] table = OperationReportProc.P_XIWA_IniGoodsStocksDetail(dbHelper, (HashObject)queryParams);
            return table[0];
        }


        /// <summary>
        /// This uses the same columns and nesting as IniGoodsStocksDetailDataSource, but adds only
        /// names; no sum row is read here.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                items.Add("qtyother");
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }
            }
            items.Add("total");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
    }
}
