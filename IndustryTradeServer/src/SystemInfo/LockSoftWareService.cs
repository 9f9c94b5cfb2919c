/*
 * Checks the screen-lock password for the current user by calling the screen-lock procedure in
 * mode "C" and returning its integer result.
 */
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.SystemInfo
{
    public class LockSoftWareService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public int CheckPsw(string password)
        {
            return SystemInfoProc.P_Gbl_ScreenLockPassWord(new object[] { "C",
                CurrentUser.GetCurrentUserId(), password, null });
        }
    }
}
