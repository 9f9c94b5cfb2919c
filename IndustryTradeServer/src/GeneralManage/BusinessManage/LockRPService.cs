/*
 * Reverses the enabling of the cashier ledger. Initialize stops with an error through CheckError
 * unless CheckRPIniOver reports the ledger as enabled. LockRP then calls RPCheck, which stops if
 * the RPSettleDate system value is non-empty. Only after both checks pass does it write "0" to
 * RPInitOver.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    public class LockRPService : PageService
    {
        public override void Initialize()
        {
            CommonFunc.CheckError(!CommonFunc.CheckRPIniOver(), "出纳还未启用，不能反启用。");
            base.Initialize();
        }

        [WebMethod]
        public void LockRP()
        {
            RPCheck();
            ReceiveAndPayOutProc.P_Gbl_SetSysValueCW("RPInitOver", "0");
        }

        public void RPCheck()
        {
            CommonFunc.CheckError(CommonFunc.GetSysValue("RPSettleDate") != string.Empty, "出纳已经轧账，请先反轧账。");
        }
    }
}
