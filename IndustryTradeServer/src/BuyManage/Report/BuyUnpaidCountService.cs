/*
 * Builds the purchase unpaid statistics report. The service hands out one of two data sources for
 * the same procedure, p_XiWa_JHUnpaidCount: one for the platform pager and one for the external
 * pager. The platform source keeps the procedure's second result table as its totals and fills
 * footer values from it, while the external source only names the footer columns. Quantity footer
 * columns appear only when the quantity-footer switch is on.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购未付款统计表
    /// </summary>
    public class BuyUnpaidCountService : DetailReportParentService
    {
        public override void Initialize()
        {
            // functionno is set before base.Initialize, so the base initialisation already sees
            // this report's function number.
            functionno = 2133;
            base.Initialize();
            
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Each call builds a new source bound to the application connection string and the
            // caller's query parameters.
            return new BuyUnpaidCountDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BuyUnpaidCountDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

    }

    /// <summary>
    /// 采购未付款统计表平台分页表格数据源
    /// </summary>
    [Serializable]
    public class BuyUnpaidCountDataSource : BaseReportPagerSource
    {
        public BuyUnpaidCountDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The procedure returns an array of tables. The first holds the grid rows and an
            // optional second holds totals; with only one table, doSumTable is left untouched.
            DataTable[] dt = OperationReportProc.p_XiWa_JHUnpaidCount(dbHelper, this.queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];
            return dt[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {

            // Totals are read through GetSumData and looked up by column name, and the same names
            // serve as footer keys.
            IHashObject obj = this.GetSumData();

            // When the switch is off, the four quantity columns get no footer and only the amount
            // and freedom columns are summed.
            if (CommonFunc.IsShowQtyFooter())//存货件数开关 启用并可见
            {
                items.Add("qty", obj["qty"]);
                items.Add("unpaidqty", obj["unpaidqty"]);
                //按金额、件单独结算,增加已对账未收、未对账待收件数
                items.Add("oncheckqty", obj["oncheckqty"]);
                items.Add("uncheckqty", obj["uncheckqty"]);
            }

            items.Add("unpaidtotal", obj["unpaidtotal"]);
            items.Add("unpaidtaxtotal", obj["unpaidtaxtotal"]);
            items.Add("freedom14", obj["freedom14"]);
            items.Add("freedom15", obj["freedom15"]);
            items.Add("freedom16", obj["freedom16"]);
        }

    }

    /// <summary>
    /// 采购未付款统计表外挂分页表格数据源
    /// </summary>
    [Serializable]
    public class BuyUnpaidCountDataSourceOther : BaseReportPagerSourceOther
    {
        public BuyUnpaidCountDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first table is used here; this source does not read a totals table.
            DataTable[] dt = OperationReportProc.p_XiWa_JHUnpaidCount(dbHelper, this.queryParams);            
            return dt[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            //存货件数开关 启用并可见
            if (CommonFunc.IsShowQtyFooter())
            {
                // Only column names are added here, with no values, unlike the platform source.
                items.Add("qty");
                items.Add("unpaidqty");
                //按金额、件单独结算,增加已对账未收、未对账待收件数
                items.Add("oncheckqty");
                items.Add("uncheckqty");
            }

            items.Add("unpaidtotal");
            items.Add("unpaidtaxtotal");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
    }
}
