/*
 * Prepares the voucher posting page and exposes the number-range check and the posting step
 * through RecordationNewDAL. Initialize refuses to run unless iniover is "1". It then fills the
 * context with the voucher types, the vtGroupNo setting and the current period's start and end
 * dates.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 凭证记账
    /// </summary>
    public class RecordationNewService : FAManageService
    {
        public override void Initialize()
        {
            // Runs before base.Initialize, so an unfinished opening balance stops the page before
            // any base setup happens.
            CommonFunc.CheckError(!GetSysValue("iniover").Equals("1"), "必须期初结账后才能使用此功能。");
            base.Initialize();
            Context["VoucherType"] = GetVoucherType();
            Context["vtGroupNo"] = AppUtils.ToInt32(CommonFunc.GetSysValue("vtGroupNo"));
  
            string startDate = "";
            string endDate = "";
            // Both dates start empty and are filled through ref by CurrPeriodToDate.
            MonthCommon.CurrPeriodToDate(ref startDate, ref endDate);
            Context["PeriodToStartDate"] = startDate;
            Context["PeriodToEndDate"] = endDate;
            //判断是否使用ocx对象
            Context["ISCMSQ"] = true;
        }

        [NeedSyncProxy, WebMethod]
        private DataTable GetVoucherType()
        {
            return RecordationNewDAL.GetVoucherType();
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject VoucherNoContinue(string StartDate, string EndDate, int lSNumber, int lENumber, int i2)
        {
            return RecordationNewDAL.VoucherNoContinue(StartDate, EndDate, lSNumber, lENumber, i2);
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject KeepAllAccounts(string StartDate, string EndDate, int lSNumber, int lENumber, int lVchCount)
        {
            return RecordationNewDAL.KeepAllAccounts(StartDate, EndDate, lSNumber, lENumber, lVchCount);
        }
    }
}
