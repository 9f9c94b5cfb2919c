/*
 * Supplies the grid data for a bill detail report by goods, with both sources filled by the
 * p_XIWA_InvoiceVchQryDetailByGoods procedure. The service returns one source for the plain grid
 * call and one for the server-pager call. Each source reads the quantity-footer setting once, when
 * it is built. The first source keeps the procedure's second result set in doSumTable and fills
 * the footer values from GetSumData. The second only names the footer columns and supplies no
 * values.
 */
using System;
using CommonServer;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary;

namespace IndustryTradeServer.ReportManage.Report
{
    public class BillStockDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 取得报表数据
        /// </summary>
        /// <param name="queryParams">数据查询参数</param>
        /// <returns>报表的行数据集</returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // A new source is built on every call, so each grid request reads the footer setting
            // again.
            return new BillStockDetailDataSource(
                  AppUtils.ConnectionString, queryParams);
        }


        /// <summary>
        /// 取得报表数据
        /// </summary>
        /// <param name="queryParams">数据查询参数</param>
        /// <returns>报表的行数据集</returns>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
         
            return new BillStockDetailDataSourceOther(
                AppUtils.ConnectionString, queryParams);
        }     
    }

    /// <summary>
    /// 报表数据源
    /// </summary>
    [Serializable]
    public class BillStockDetailDataSource : BaseReportPagerSource
    {
        private bool ShowQtyFooter;

        /// <summary>
        /// 初始化 BillStockDetailDataSource 类的新实例
        /// </summary>
        /// <param name="value">连接字符串</param>
        /// <param name="queryParams">数据查询参数</param>
        public BillStockDetailDataSource(string value,
            HashObject queryParams)
            : base(value, queryParams)
        {
            // Read once here, so a later change to the setting does not reach an instance already
            // built, including one restored from serialization.
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }
        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="dbHelper">数据访问</param>
        /// <returns></returns>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.p_XIWA_InvoiceVchQryDetailByGoods(dbHelper, this.queryParams);
            // doSumTable is replaced only when a second table comes back; the rows shown are
            // always the first table.
            if (tables.Length > 1) doSumTable =tables[1];
            return tables[0];
        }

        /// <summary>
        /// 添加合计项
        /// </summary>
        /// <param name="items">合计项集合</param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject hs = GetSumData();
            if (ShowQtyFooter)
            { 
                // The two quantity totals appear only when ShowQtyFooter is true; the amount and
                // userdefined totals are added in every case.
                items.Add("qty", hs["qty"]);
                items.Add("invqty", hs["invqty"]);
            }
            items.Add("invoicetotal", hs["invoicetotal"]);
            items.Add("total", hs["total"]);

            items.Add("userdefined14", hs["userdefined14"]);
            items.Add("userdefined15", hs["userdefined15"]);
            items.Add("userdefined16", hs["userdefined16"]);
        }
    }

    /// <summary>
    /// 报表数据源
    /// </summary>
    [Serializable]
    public class BillStockDetailDataSourceOther : BaseReportPagerSourceOther
    {
        private bool ShowQtyFooter;
        public BillStockDetailDataSourceOther(string value,
           HashObject queryParams)
            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first result set is used here; any second one the procedure returns is
            // dropped.
            DataTable[] tables = OperationReportProc.p_XIWA_InvoiceVchQryDetailByGoods(dbHelper, this.queryParams);
            return tables[0];
        }

        /// <summary>
        /// 添加合计项
        /// </summary>
        /// <param name="items">合计项集合</param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (ShowQtyFooter)
            {
                // The same columns under the same condition as the other source, but given by name
                // only, with no values.
                items.Add("qty");
                items.Add("invqty");
            }
            items.Add("invoicetotal");
            items.Add("total");

            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
    }
}
