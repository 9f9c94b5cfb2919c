/*
 * Gives the cashier query page its period data. Initialize sends the current accounting month and
 * the period list to the client. PeriodToDates turns a period number into start and end date
 * strings through MonthCommon.SixPeriodToDate and returns them as StartDate and EndDate.
 */
#region

using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;


#endregion

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class CashierQueryService : PageService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Context["CurrentPeriod"] = CommonFunc.GetPeriod();//会计月
            Context["PeriodData"] = MonthCommon.GetPeriodListData(true);//会计期间
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject PeriodToDates(int period)
        {
            IHashObject obj = new HashObject();
            string sdate = "";
            string edate = "";
            // The helper fills sdate and edate by ref. Both start empty, so any date the helper
            // leaves unset comes back as an empty string.
            MonthCommon.SixPeriodToDate(period, ref sdate, ref edate);
            obj["StartDate"] = sdate;
            obj["EndDate"] = edate;
            return obj;
        }
    }
}
