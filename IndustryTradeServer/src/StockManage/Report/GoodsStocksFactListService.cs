/*
 * Serves the warehouse stock balance list. Initialize puts function number 1990 into PageParams
 * before the base setup, then publishes the caption and query parameters to the context. Both grid
 * sources run OperationReportProc.P_Jxc_QryGoodsStocksFactList, and the client-paged one also
 * keeps a second result table for footer values. The footer holds quantity columns only, gated by
 * two settings. CurrJxcPeriodToStartDate exposes the current period's start date to the client as
 * a web method.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System;
using System.Data;
using Common = ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 本类中的方法主要用于处理仓库库存余额表
    /// </summary>
    public class GoodsStocksFactListService : BaseReportService
    {
        public override void Initialize()
        {
            // Set before base.Initialize so the base setup finds FunNo already in PageParams.
            this.PageParams["FunNo"] = 1990;
            base.Initialize();

            this.Context["FormCaption"] = "仓库库存余额表列表";
            this.Context["queryParams"] = this.queryParams;
        }

        /// <summary>
        /// 取得表格数据,并赋值给DataSource
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodsStocksFactListDataSource(Common.AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 取得表格数据,并赋值给DataSource
        /// </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GoodsStocksFactListDataSourceOther(Common.AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 返回期间表开始日期
        /// </summary>
        /// <returns>string</returns>
        [NeedSyncProxy, WebMethod]
        public string CurrJxcPeriodToStartDate()
        {
            // Returns the CommonFunc result unchanged; the service adds no checks of its own.
            return CommonFunc.CurrJxcPeriodToStartDate();
        }
    }

    /// <summary>
    /// 本类主要用于处理汇总仓库库存余额表存储的数据
    /// </summary> 
    [Serializable]//这个一定要加
    public class GoodsStocksFactListDataSource : BaseReportPagerSource
    {
        public GoodsStocksFactListDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dt = OperationReportProc.P_Jxc_QryGoodsStocksFactList(dbHelper, (HashObject)this.queryParams);
            // A second result table, when returned, becomes the source of the footer quantities
            // below.
            if (dt.Length > 1)
                this.doSumTable = dt[1]; // 汇总数据表有数据表示需要显示表格的合计行

            return dt[0];
        }

        #region IXWDataSource 成员
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();

            // The two settings nest: fzqty1 and fzqty2 are added only when both IsShowQtyFooter
            // and IsShowAssistantQtyFooter are true. With the quantity footer on and the assistant
            // setting off, the footer shows qty and qtyother. With the quantity footer off, the
            // footer is empty whatever the assistant setting.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumData["qty"]);
                items.Add("qtyother", sumData["qtyother"]);

                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", sumData["fzqty1"]);
                    items.Add("fzqty2", sumData["fzqty2"]);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// 本类主要用于处理汇总仓库库存余额表存储的数据(服务器分页)
    /// </summary> 
    [Serializable]//这个一定要加
    public class GoodsStocksFactListDataSourceOther : BaseReportPagerSourceOther
    {
        public GoodsStocksFactListDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only dt[0] is used; a summary table, if returned, is dropped.
            DataTable[] dt = OperationReportProc.P_Jxc_QryGoodsStocksFactList(dbHelper, (HashObject)this.queryParams);

            return dt[0];
        }

        #region IXWDataSource 成员

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Same nested settings as the client-paged footer, naming columns only.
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
        }
        #endregion
    }
}
