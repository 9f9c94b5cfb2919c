/*
 * Exposes one web method that sends an old and a new print password to
 * SystemInfoProc.P_GBL_PrintPassword with mode "U" and returns its integer result unchanged.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class ChangePrintPasswordService:PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public int ChangePassword(string oldPass, string newPass)
        {
            return SystemInfoProc.P_GBL_PrintPassword(new object[] { "U", oldPass, newPass });
        }
    }
}
