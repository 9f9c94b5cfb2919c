/*
 * Runs the page for renumbering and tidying voucher serial numbers by accounting period.
 * Initialize gives Context the current period as an integer and in its short display form, plus an
 * empty parameter object. The web methods are thin wrappers: they check whether a period is closed
 * or has vouchers, clean up a period, renumber and read system settings, and return the underlying
 * results unchanged.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.DAL;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class AccountSerialNumberService : PageService
    {
        #region 初始化
        /// <summary>
        /// Created empty for each service instance; nothing here fills it before it is placed in
        /// Context.
        /// </summary>
        IHashObject queryParams = new HashObject();
        public override void Initialize()
        {
            base.Initialize();

            // The six-character current period is converted to an integer, so the same number
            // feeds both the raw and the formatted Context entries.
            int curPeriod =AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix());

            Context["curPeriod"] = curPeriod;
            Context["CurrSimplePeriod"] = MonthCommon.FormatSimplePeriod(curPeriod);
            Context["queryParams"] = queryParams;
        }
        #endregion

        #region Web方法
        [WebMethod, NeedSyncProxy]
        public int GetSysValue(string subname)
        {
            return FinanceReportProc.GetSysValue(subname);
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckPeriodIsCheckOut(int Period)
        {
            return BusinessManageDAL.CheckPeriodIsCheckOut(Period);
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckPeriodHasVoucher(int Period)
        {
            return BusinessManageDAL.CheckPeriodHasVoucher(Period);
        }

        [NeedSyncProxy, WebMethod]
        public int P_CW_CleanUpAccount(int Period)
        {
            return BusinessManageDAL.P_CW_CleanUpAccount(Period);
        }

        [WebMethod, NeedSyncProxy]
        public int P_CW_AccountSerialNumber()
        {
            return BusinessManageDAL.P_CW_AccountSerialNumber();
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckVoucherFromOne()
        {
            // The enum member is passed to CheckSysCon as its integer code.
            return GlobalStaticParams.CheckSysCon(((int)SysCon.VoucherFromOne));
        }

        #endregion
    }
}
