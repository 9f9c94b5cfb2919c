/*
 * Holds the shared warning base service and the customer receivable balance warning report.
 * BaseWarningParentService runs the base report initialisation and then fills BeginDate and
 * EndDate in Context from the opening date and the logon date. CustomCreditWarningService adds
 * nothing to that start-up and returns a platform-pager or an external-pager source. Both run
 * P_XIWA_WarningInfo_CustomCredit and show its first table. Only the platform source keeps a
 * second table as doSumTable, and only the external source lists footer columns.
 */
using System;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{   
    /// <summary>
    /// 包含有共同代码的Service类 
    /// </summary>
    public abstract class BaseWarningParentService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            // CalcDate runs after base.Initialize, so its BeginDate and EndDate are the values
            // left in Context.
            CalcDate();
        }

        /// <summary>
        /// 计算查询起止日期
        /// </summary>
        private void CalcDate()
        {
            string openDate = CommonFunc.GetOpenDate();
            // Both dates go through DateTime.Parse, which throws if either string is not a date.
            // If the books open on day 10 and the user logs on for day 5, both bounds become day
            // 5; logging on for day 20 gives day 10 to day 20.
            if (DateTime.Parse(CurrentUser.GetCurrentLogOnDate()) < DateTime.Parse(openDate))
            {
                this.Context["BeginDate"] = CurrentUser.GetCurrentLogOnDate();
                this.Context["EndDate"] = CurrentUser.GetCurrentLogOnDate();
            }
            else
            {
                this.Context["BeginDate"] = openDate; // 开账日期
                this.Context["EndDate"] = CurrentUser.GetCurrentLogOnDate();
            }            
        }
    }
    /// <summary>
    /// 客户应收余额预警
    /// </summary>
    public  class CustomCreditWarningService:BaseWarningParentService
    {
        public override void Initialize ()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new CustomCreditWarningPagerDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 客户应收余额预警查询表格数据源
        /// </summary>
        /// <param name="queryParams"></param>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new CustomCreditWarningPagerDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// 客户应收余额预警查询表格数据源
    /// </summary>
    [Serializable]
    public class CustomCreditWarningPagerDataSource : BaseReportPagerSource
    {
        public CustomCreditWarningPagerDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A second table, when returned, becomes the totals; the first holds the grid rows.
            DataTable[] dt = WarningProc.P_XIWA_WarningInfo_CustomCredit(dbHelper, this.queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];
            return dt[0];
        }
    }

    /// <summary>
    /// 客户收款余额预警查询表格数据源
    /// </summary>
    [Serializable]
    public class CustomCreditWarningPagerDataSourceOther : BaseReportPagerSourceOther 
    {
        public CustomCreditWarningPagerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first table is used, and any totals table is ignored.
            DataTable[] dt = WarningProc.P_XIWA_WarningInfo_CustomCredit(dbHelper, this.queryParams);
            return dt[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The base items come first, then total and cetotal by name.
            base.AddSummaryItems(items);

            items.Add("total");
            items.Add("cetotal");
        }
    }
}
