/*
 * Handles the cash settlement date. The page is checked against finished cash initialization
 * before setup. Its methods report the opening month, opening date and last settlement date, and
 * store a new settlement date that may not move backward. All of this state lives in the system
 * values RPOpenMonth and RPSettleDate.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    public class RPSettleService : PageService
    {
        public override void Initialize()
        {
            // The guard is evaluated before base.Initialize, so a cash module that is not yet
            // enabled is caught before any page setup.
            CommonFunc.CheckError(!CommonFunc.CheckRPIniOver(), "出纳还未启用，不能轧账。");
            base.Initialize();
            Context["LogDate"] = CurrentUser.GetCurrentLogOnDate();
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetInfo()
        {
            IHashObject ret = new HashObject();
            ret["RPOpenMonth"] = CommonFunc.GetSysValue("RPOpenMonth");
            string strPeriod = CommonFunc.GetSysValue("RPSettleDate");
            // An empty stored value is replaced by display text meaning never settled, so the
            // client always receives a string.
            if (string.IsNullOrEmpty(strPeriod))
                ret["RPSettleDate"] = "从未轧账";
            else
                ret["RPSettleDate"] = strPeriod;
            // The opening month is passed with selector 3, and the begin date is read back from
            // the @szBeginDate output.
            IHashObject hash = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(3, ret.GetValue<int>("RPOpenMonth"));
            ret["RPOpenDate"] = hash.GetValue<string>("@szBeginDate");
            return ret;
        }

        [WebMethod]
        public void SetRPSettleDate(string settleDate)
        {
            if (CommonFunc.GetSysValue("RPSettleDate") != "")
            {
                string lastDate = CommonFunc.GetSysValue("RPSettleDate");
                // The comparison is strict, so re-saving the same date is allowed; only a date
                // earlier than the stored one is rejected.
                CommonFunc.CheckError(DateTime.Parse(settleDate) < DateTime.Parse(lastDate), 
                    string.Format("轧账日期不能小于上次轧账日期{0}",lastDate));
            }
            CommonFunc.SetSysValue("RPSettleDate", settleDate);
        }

        [WebMethod, NeedSyncProxy]
        public string GetRPSettleDate()
        {
            string RPSettleDate = CommonFunc.GetSysValue("RPSettleDate");
            if (string.IsNullOrEmpty(RPSettleDate))
                RPSettleDate = "从未轧账";
            return RPSettleDate;
        }
    }
}
