/*
 * Service for the page that marks RP initialisation as finished. Initialize enables the page only
 * while CommonFunc.CheckRPIniOver reports false. UnlockRP runs two checks before writing "1" to
 * the RPInitOver system value, and CheckRPIniperiod lets the client compare the RP opening period
 * with the current open period.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    public class UnlockRPService : PageService
    {

        public override void Initialize()
        {
            base.Initialize();
            // Once initialisation is over, the page is handed a disabled state through Context.
            if (CommonFunc.CheckRPIniOver())
                Context["Enabled"] = false;
            else
                Context["Enabled"] = true;
        }

        [WebMethod]
        public void UnlockRP()
        {
            // Both checks come before the system value is written, so their CheckError conditions
            // are evaluated before RPInitOver changes.
            MonthCheck();
            RPBalanceCheck();
            
            ReceiveAndPayOutProc.P_Gbl_SetSysValueCW("RPInitOver", "1");
        }

        public int GetOpenPeriod()
        {
            int openPeriod = CommonFunc.GetOpenPeriod();
            return openPeriod;
        }

        public int GetRPIniDate()
        {
            IHashObject sysValue = ReceiveAndPayOutProc.P_Gbl_GetSysValue("RPOpenMonth");
            return sysValue.GetValue<int>("@szReturn");
        }

        [WebMethod, NeedSyncProxy]
        public HashObject CheckRPIniperiod()
        {
            HashObject result = new HashObject();
            result["OpenPeriod"] = GetOpenPeriod();
            result["RPOpenPeriod"] = GetRPIniDate();
            // res is true only when the RP opening period is below the open period: 3 and 5 give
            // true, while 5 and 5 give false.
            result["res"] = result.GetValue<int>("RPOpenPeriod") < result.GetValue<int>("OpenPeriod");

            return result;
        }

        string paramName = "RPOpenMonth";
        public void MonthCheck()
        {
            string periodCheck = ReceiveAndPayOutProc.P_Gbl_GetSysValueCW(paramName).GetValue<string>("@prm_Return");
            // A stored "0" means no opening month has been chosen, and that is reported as an
            // error.
            CommonFunc.CheckError(periodCheck.Equals("0"), "未选择初始启用月份，不能启用。请检查。");
        }

        public void RPBalanceCheck()
        {
            int returnValue = ReceiveAndPayOutProc.P_CN_RPOpenCheck();
            // A negative result from P_CN_RPOpenCheck is reported as the opening bank
            // reconciliation not balancing.
            CommonFunc.CheckError(returnValue < 0, "期初银行余额调节表不平，不能启用。请检查。");
        }
    }
}
