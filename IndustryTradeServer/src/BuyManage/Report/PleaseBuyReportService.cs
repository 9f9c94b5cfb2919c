/*
 * Serves the purchase request summary report. Initialize adds custom columns for vchtype 142 after
 * the base setup. The service then returns one of two data sources built from the same connection
 * string and query parameters. PleaseBuyReportPagerSource runs P_XunJia_PleaseBuyReport, keeps the
 * row table and an optional totals table, and fills footer values from those totals.
 * PleaseBuyReportPagerSourceOther runs the same procedure for server-side paging, uses only the
 * row table, and lists footer columns by name without values.
 */
using System;
using System.Data;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 请购汇总表 服务类
    /// </summary>
    public class PleaseBuyReportService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Runs only after base.Initialize has completed, passing 142 as the vchtype and 0 as
            // the second argument.
            AddFreedomColumnByVchtype(142, 0);
        }

        /// <summary>
        /// 设置ajax查询时的查询条件，此部分逻辑与报表分析的查询排序有关，如果为不为空, 则使用这个参数作为查询条件的Hash否则使用Request参数中ajax:QueryParams来发送Hash ajax:QueryParams－只可以在begin之后设置有效
        /// </summary>
        protected override void SetQueryParams()
        {
            //直接调用父类的SetQueryParams，以防对父类的方法加入Aop后，子类单据无法实现功能
            base.SetQueryParams();

            queryParams = (HashObject)queryParams;
        }

        #region 数据源获取
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new PleaseBuyReportPagerSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new PleaseBuyReportPagerSourceOther(AppUtils.ConnectionString, queryParams);
        }
        #endregion
    }

    /// <summary>
    /// 请购汇总数据逻辑
    /// </summary>
    [Serializable]
    public class PleaseBuyReportPagerSource : BaseReportPagerSource
    {
        public PleaseBuyReportPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Index 0 is the row table. A second table, when the procedure returns one, becomes
            // doSumTable; otherwise doSumTable is left untouched.
            DataTable[] sumTableAndDataTable = OperationReportProc.P_XunJia_PleaseBuyReport(dbHelper, this.queryParams);
            //如果有汇总数据
            if (sumTableAndDataTable.Length > 1)
                doSumTable = sumTableAndDataTable[1];
            return sumTableAndDataTable[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumResult = GetSumData();

            // The qty, orderqty and toqty totals appear only when CommonFunc.IsShowQtyFooter is
            // true. The total column and the three freedom columns are always added.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumResult["qty"]);
                items.Add("orderqty", sumResult["orderqty"]);
                items.Add("toqty", sumResult["toqty"]);
            }

            items.Add("total", sumResult["total"]);
            items.Add("freedom14", sumResult["freedom14"]);
            items.Add("freedom15", sumResult["freedom15"]);
            items.Add("freedom16", sumResult["freedom16"]);

        }

    }

    /// <summary>
    /// 请购汇总数据逻辑
    /// </summary>
    [Serializable]
    public class PleaseBuyReportPagerSourceOther : BaseReportPagerSourceOther
    {
        public PleaseBuyReportPagerSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only index 0 is used here, so any totals table the procedure returns is dropped on
            // this server-paged path.
            DataTable[] sumTableAndDataTable = OperationReportProc.P_XunJia_PleaseBuyReport(dbHelper, this.queryParams);
            return sumTableAndDataTable[0];
        }


        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Columns are named without values here, and the quantity footer lists only qty and
            // orderqty.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                items.Add("orderqty");
            }
            items.Add("total");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");

        }
    }
}
