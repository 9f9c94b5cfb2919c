/*
 * Guards the undo-settlement page in Initialize and clears the RPSettleDate system value when
 * RPUnSettle is called.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    /// <summary>
    /// 反轧账处理
    /// </summary>
    public class RPUnSettleService : PageService
    {
        public override void Initialize()
        {
            // Both checks run before base.Initialize, so the page is not set up unless the cashier
            // is enabled and RPSettleDate is non-empty.
            CommonFunc.CheckError(CommonFunc.CheckRPIniOver() == false, "出纳还未启用，不能反轧账。");
            CommonFunc.CheckError(CommonFunc.GetSysValue("RPSettleDate") == string.Empty, "出纳还未轧账，不能反轧账。");
            base.Initialize();
        }

        /// <summary>
        /// 出纳反轧账
        /// </summary>
        [WebMethod]
        public void RPUnSettle()
        {
            // Once cleared, the second Initialize check fails until RPSettleDate is non-empty
            // again.
            CommonFunc.SetSysValue("RPSettleDate", "");
        }
    }
}
