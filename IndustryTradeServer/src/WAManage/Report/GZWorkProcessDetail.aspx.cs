/*
 * Serves the work process detail report for one period. Initialize resolves the period from the
 * SelectIndex page parameter, checks it against the account's opening period and only then calls
 * base.Initialize. GetGridData hands the query parameters to GZWorkProcessDetailPageDataSource,
 * whose DoQuery runs P_GZ_QueryWorkProcessList and whose AddSummaryItems builds the footer totals.
 */
using System;
using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using IndustryTradeServer.SystemInfo;

using Galbenia.Web.Ajax;
using CommonServer.Report;

namespace IndustryTradeServer.WAManage.Report
{
    public class GZWorkProcessDetailService : DetailReportParentService
    {
        /// <summary>
        /// 初始化页面
        /// </summary>
        public override void Initialize()
        {
            functionno = 1287;
            //获取帐套时期
            int period = PageParams.GetValue<int>("SelectIndex");
            //检查期间
            period = CheckOpenPeriod(period);
            // The resolved period is stored under the Period key, so a SelectIndex of 0 is stored
            // as the current period.
            PageParams["Period"] = period;
            
            //检查帐套开账时期
            CommonFunc.CheckError(period < CommonFunc.GetOpenPeriod(), "不能选择开账月份前的月份。");

            //使用单页面，处理明细表和汇总表的跳转显示
            UseDoublePage = false;

            // base.Initialize runs last, after functionno, Period and UseDoublePage have been set.
            base.Initialize();
        }

        /// <summary>
        /// 获取当前期间
        /// </summary>
        /// <returns>期间</returns>
        [WebMethod, NeedSyncProxy]
        public int GetCWPeriod()
        {
            return CommonFunc.GetPeriod();
        }
        ///<summary>
        /// 获取期间
        /// </summary>
        ///<param name="period">期间</param>
        ///<returns>期间</returns>
        [WebMethod, NeedSyncProxy]
        public int CheckOpenPeriod(int period)
        {
            // A period of 0 means the current period: with SelectIndex 0 and a current period of
            // 5, the method returns 5 unless 5 is below the OpenPeriod system value.
            period = period == 0 ? CommonFunc.GetPeriod() : period;
            CommonFunc.CheckError(period < AppUtils.ToInt32(CommonFunc.GetSysValue("OpenPeriod")), "不能选择开账月份前的月份。");
            return period;
        }

        /// <summary>
        /// 获取表格数据
        /// </summary>
        /// <param name="queryParams">查询参数</param>
        /// <returns>表格数据源</returns>
        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GZWorkProcessDetailPageDataSource(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// 工序明细表格数据源
    /// </summary>
    [Serializable]
    public class GZWorkProcessDetailPageDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// 工序明细表格数据源
        /// </summary>
        /// <param name="value">数据库连接字符串</param>
        /// <param name="queryParams">页面传递过来的数据</param>
        public GZWorkProcessDetailPageDataSource(String value, HashObject queryParams)
            : base(value, queryParams)
        {

        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="dbHelper">数据库访问对象</param>
        /// <returns>查询结果集</returns>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // DoQuery works from SelectIndex again rather than from the stored Period, with the
            // same rule that 0 means the current period.
            int period = queryParams.GetValue<int>("SelectIndex") == 0 ? CommonFunc.GetPeriod() : queryParams.GetValue<int>("SelectIndex");
            dbHelper.AddParameter("@Period", period);
            DataTable[] data = dbHelper.ExecuteProcedureEx("P_GZ_QueryWorkProcessList");
            // When the procedure returns a second result set it is kept in doSumTable; the first
            // set is always returned as the grid rows.
            if (data.Length > 1)
                this.doSumTable = data[1];
            return data[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject obj = GetSumData();
            if (obj != null && obj.Count > 0)
            {
                // qty is added only when the quantity footer is enabled, while total is added
                // whenever summary data exists.
                if (CommonFunc.IsShowQtyFooter())
                    items.Add("qty", obj["qty"]);
                items.Add("total", obj["total"]);
            }
        }
    }
}
