/*
 * Page for the initial money stream data. Initialize refuses to open unless the initial closing is
 * done and the start period comes before the current open period. It then lists the periods that
 * precede the open period and loads the grid for the last of them. Edits go back one cell at a
 * time through UpdateMoneyStreamType, with the debit flag, row id, period and amount.
 */
namespace IndustryTradeServer.FAManage.Report
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using IndustryTradeServer.FAManage.Common;
    using IndustryTradeServer.FAManage.DAL.Report;
    using ServerCommonLibrary.Common;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.CompilerServices;

    public class MoneyStreamIniService : FAManageService
    {
        public override void Initialize()
        {
            int startPeriod = MonthCommon.GetStartPeriod();
            int openPeriod = AppUtils.ToInt32(MonthCommon.GetCurrentOpenPeriodSix());
            // Both checks run before base.Initialize, so a failing check stops the page before any
            // base setup. CheckError raises its message when its condition is true.
            CommonFunc.CheckError(CommonFunc.GetSysValue("iniover") != "1", "系统未期初结账，不能使用该模块。", new object[0]);
            // If the start period is not before the open period, there is no earlier period to
            // fill, as the message states.
            CommonFunc.CheckError(startPeriod >= openPeriod, "期初为会计期间的第一个月份，不需要设置现金流量的初始数据。", new object[0]);
            base.Initialize();
            int lastPeriod = 0;
            // lastPeriod is filled by reference inside GetMonthList and must be read after it. If
            // no period qualifies, it stays 0 and the grid is loaded for period 0.
            base.Context["month"] = this.GetMonthList(openPeriod, ref lastPeriod);
            base.Context["dataSource"] = this.LoadGridData(lastPeriod);
        }

        private List<IHashObject> GetMonthList(int openperiod, ref int lastPeriod)
        {
            List<string> periodData = MonthCommon.GetPeriodData(false);
            List<IHashObject> months = new List<IHashObject>();
            for (int i = 0; i < periodData.Count; i++)
            {
                // Keeps only the periods before the open period. lastPeriod is overwritten on each
                // match, so it ends as the last qualifying entry in list order. Example: periods 1
                // to 6 with open period 4 give choices 1, 2 and 3, and lastPeriod 3.
                if (AppUtils.ToInt32(periodData[i]) < openperiod)
                {
                    lastPeriod = AppUtils.ToInt32(periodData[i]);
                    IHashObject item = new HashObject();
                    item["text"] = periodData[i];
                    item["value"] = periodData[i];
                    months.Add(item);
                }
            }
            return months;
        }

        [WebMethod, NeedSyncProxy]
        public DataTable LoadGridData(int nPeriod)
        {
            return ReportDAL.GetMoneyStreamIni(nPeriod);
        }

        [NeedSyncProxy, WebMethod]
        public void UpdateMoneyStreamType(bool isDebit, int nid, int nPeriod, double dTotal)
        {
            ReportDAL.UpdateMoneyStreamType(isDebit, nid, nPeriod, dTotal);
        }
    }
}
