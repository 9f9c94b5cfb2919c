/*
 * Report built on P_JXC_StockYearOld. Initialize sets function number 2100, picks the date column
 * caption from SelectIndex, and sets a replacement text for totals based on the cost-view right.
 * Grid data comes through a client-paged source, which keeps the second result table for footer
 * totals, or a server-paged source, which keeps only the first. Web methods give the client the
 * cost right and the start and end dates of the current period and the opening period's start
 * date. Each date falls back to the log-on date when the stored value is empty.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    public class StockYearOldService: BaseReportService
    {
        public override void Initialize()
        {
            // functionno is assigned before base.Initialize, so it is already set when the base
            // setup runs.
            functionno = 2100;
            base.Initialize();
            IniGrid();
            // Without the cost right TotalReplaceText is "***"; otherwise it is an empty string.
            if (!CommonFunc.CheckViewCost(2100))
                Context["TotalReplaceText"] = "***";
             else
                Context["TotalReplaceText"] = "";
        }

        #region 报表SQL实时运行。

        private void IniGrid()
        {
            // SelectIndex 0 gives a last-inbound-date caption, 1 last outbound, and 2 last stock
            // change; any other value leaves DateCaption unset.
            switch (queryParams.GetValue<int>("SelectIndex"))
            {
                case 0:
                    Context["DateCaption"] = "最近入库日期";
                    break;
                case 1:
                    Context["DateCaption"] = "最近出库日期";
                    break;
                case 2:
                    Context["DateCaption"] = "最近库存变动日期";
                    break;
            }
        }

        #endregion

        #region 报表SQL预存运行。

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockYearOldDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary> 服务器分页 获取报表数据 </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockYearOldDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        #endregion

        #region 自定义函数

        [WebMethod, NeedSyncProxy]
        public bool CheckViewCost()
        {
            return CommonFunc.CheckViewCost(2100);
        }

        [WebMethod, NeedSyncProxy]
        public string CurrJxcPeriodToStartDate()
        {
            // CurrJxcPeriodToStartDate is called twice, once for the empty test and once for the
            // value; a null or empty result falls back to the user's log-on date.
            return string.IsNullOrEmpty(CommonFunc.CurrJxcPeriodToStartDate()) ? CurrentUser.GetCurrentLogOnDate() : CommonFunc.CurrJxcPeriodToStartDate();
        }

        [WebMethod, NeedSyncProxy]
        public string CurrJxcPeriodToEndDate()
        {
            return string.IsNullOrEmpty(CommonFunc.CurrJxcPeriodToEndDate()) ? CurrentUser.GetCurrentLogOnDate() : CommonFunc.CurrJxcPeriodToEndDate();
        }

        [WebMethod, NeedSyncProxy]
        public string OpenDate()
        {
            // The same fallback applies to the start date of the period that GetOpenPeriod
            // returns.
            return string.IsNullOrEmpty(CommonFunc.GetPeriodToStartDate(CommonFunc.GetOpenPeriod())) ? CurrentUser.GetCurrentLogOnDate() : CommonFunc.GetPeriodToStartDate(CommonFunc.GetOpenPeriod());
        }
        #endregion


    }
    
    [Serializable]
    public class StockYearOldDataSource : BaseReportPagerSource
    {
        public StockYearOldDataSource(String value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] table = OperationReportProc.P_JXC_StockYearOld(dbHelper, queryParams);
            // A second result table, when present, feeds GetSumData for the footer.
            if (table.Length > 1) doSumTable = table[1];
            return table[0];
        }


        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumRow = GetSumData();
            // The quantity total is shown only when IsShowQtyFooter is true; total is shown every
            // time.
            if (CommonFunc.IsShowQtyFooter())
                items.Add("qty", sumRow["qty"]);
            items.Add("total", sumRow["total"]);
        }
    }
    [Serializable]
    public class StockYearOldDataSourceOther : BaseReportPagerSourceOther
    {
        public StockYearOldDataSourceOther(String value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first table is used; this footer lists column names without values.
            DataTable[] table = OperationReportProc.P_JXC_StockYearOld(dbHelper, queryParams);
            return table[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
             
            if (CommonFunc.IsShowQtyFooter())
                items.Add("qty");
            items.Add("total");
        }
    }
}
