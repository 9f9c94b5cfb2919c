/*
 * Extends the finance base service for account-query pages. On initialization it puts the
 * accounting period list into Context, along with the start and end dates of the current period.
 * Its web methods turn a period into its start or end date and read or change the user's saved
 * account books. Initialize relies on GetPeriod from the base class, so the current period must be
 * resolvable when the page loads.
 */
namespace IndustryTradeServer.FAManage.Common
{
    #region 引用命名空间

    using System;
    using Galbenia.Web.Ajax;
    using ServerCommonLibrary.Common;
    using System.Data;
    using Galbenia.Web.Script;
    using ServerCommonLibrary.Proc;

    #endregion

    /// <summary>
    /// 账查询的基类
    /// </summary>
    public abstract class AccountQueryBaseService : FAManageService
    {
        #region 构造函数
        #endregion

        #region 成员变量
        #endregion

        #region 静态方法
        #endregion

        #region 可重载的方法

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // Runs the base setup before the period values below are added to Context.
            base.Initialize();
            Context["PeriodData"] = MonthCommon.GetPeriodHashData(true);
            string startDate = "";
            string endDate = "";
            // Both dates start as empty strings and are filled by reference for the current period
            // that GetPeriod returns.
            MonthCommon.SixPeriodToDate(GetPeriod(), ref startDate, ref endDate);
            Context["StartDate"] = startDate;
            Context["EndDate"] = endDate;
        }
        #endregion

        #region 普通方法

        /// <summary>
        /// 取得会计期间的起始日期
        /// </summary>
        /// <param name="period">会计期间</param>
        /// <returns>会计期间的起始日期</returns>
        [WebMethod, NeedSyncProxy]
        public string GetPeriodStartDate(int period)
        {
            return MonthCommon.SixPeriodToStartDate(period);
        }

        /// <summary>
        /// 取得会计期间的结束日期
        /// </summary>
        /// <param name="period">会计期间</param>
        /// <returns>会计期间的结束日期</returns>
        [WebMethod, NeedSyncProxy]
        public string GetPeriodEndDate(int period)
        {
            return MonthCommon.SixPeriodToEndDate(period);
        }

        /// <summary>
        /// 取得我的帐簿
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetAllAccountBook(string moduleName)
        {
            IHashObject param = new HashObject();
            // The lookup always runs in mode R with an empty ls_BookName, so only the module name
            // varies between calls.
            param["as_mode"] = "R";
            param["bookname"] = moduleName;
            param["ls_BookName"] = String.Empty;
            return FinanceReportProc.GetMyAccountBook(param);
        }

        /// <summary>
        /// 搜索常用帐簿
        /// </summary>
        /// <param name="param">参数</param>
        [WebMethod, NeedSyncProxy]
        public void OperatMyAccountBook(IHashObject param)
        {
            // The client's parameter object is passed through unchanged, so what the operation
            // does depends entirely on the keys the client sends.
            FinanceReportProc.OperatMyAccountBook(param);
        }
        #endregion
    }
}
