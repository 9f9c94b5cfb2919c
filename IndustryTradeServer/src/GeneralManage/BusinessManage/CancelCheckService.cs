/*
 * Cancels bank reconciliation through ReceiveAndPayOutProc.P_CN_BankCheck, first setting the Type
 * entry to 4 on the caller's own parameter object.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    public class CancelCheckService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public void CancelCheck(IHashObject param)
        {
            param["Type"] = 4;
            // The cast requires a concrete HashObject; only a -101 return is reported as failure,
            // and any other value passes.
            int _result = ReceiveAndPayOutProc.P_CN_BankCheck((HashObject)param);
            CommonFunc.CheckError(_result == -101, "取消对账失败。");
        }
    }
}
