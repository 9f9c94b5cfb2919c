/*
 * Serves the purchase fee summary report. Initialize checks function 1968 with CommonFunc.GetLimit
 * and passes the result to the page as IsShowDetail. SetQueryParams runs the base step first, then
 * sets functionno to 1967 and forces IsGroup to false and STypeId to "00000". Both data sources
 * pass these parameters to P_Xiwa_JHFeeTotal. The first keeps an optional totals table; the
 * server-paged one uses only the row table.
 */
using System;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 商品采购费汇总表
    /// </summary>
    public class StockExpensesGatherService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            int functionno = 0;

            functionno = 1968;
            // GetLimit receives the local value 1968, and its result is exposed to the page under
            // IsShowDetail.
            Context["IsShowDetail"] = CommonFunc.GetLimit(functionno);
        }

        #region GetGridData & GetGridDataTotal
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockExpensesGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockExpensesGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();

            functionno = 1967;
            //是否汇总，若选按商品汇总则STypeID设均为"00000"
            queryParams["IsGroup"] = false;            
            queryParams["STypeId"] = "00000";
        }

        #endregion
    }

    /// <summary>
    /// 商品采购费汇总表数据逻辑
    /// </summary>
    [Serializable]
    public class StockExpensesGatherDataSource : BaseReportPagerSource
    {
        public StockExpensesGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Index 0 is the row table. A second table, when present, becomes doSumTable.
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_JHFeeTotal(dbHelper, this.queryParams);
            //如果有汇总数据
            if (sumTableAndDataTable.Length > 1)
                doSumTable = sumTableAndDataTable[1];
            return sumTableAndDataTable[0];
        }
    }

    /// <summary>
    /// 商品采购费汇总表数据逻辑
    /// </summary>
    [Serializable]
    public class StockExpensesGatherDataSourceOther : BaseReportPagerSourceOther
    {
        public StockExpensesGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_JHFeeTotal(dbHelper, this.queryParams);

            return sumTableAndDataTable[0];
        }

    }
}
