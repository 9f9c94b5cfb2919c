/*
 * Updates or deletes the current user's screen-lock password by filling a four-slot argument array
 * and passing it to one stored-procedure wrapper. The first slot carries the operation code and
 * the second the user id. Both methods return the wrapper's integer result unchanged.
 */
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SystemInfo
{
    public class LockScreenConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public int LockScrPassword(string oldPass, string newPass)
        {
            object[] pp = new object[4];
            pp[0] = "U";
            pp[1] = CurrentUser.GetCurrentUserId();
            pp[2] = oldPass;
            pp[3] = newPass;
            return SystemInfoProc.P_Gbl_ScreenLockPassWord(pp);
        }

        [WebMethod]
        public int DeletePassword()
        {
            // For a delete, the array still has four slots so the wrapper gets the same shape as
            // for an update, but slots 2 and 3 stay null.
            object[] pp = new object[4];
            pp[0] = "D";
            pp[1] = CurrentUser.GetCurrentUserId();
            return SystemInfoProc.P_Gbl_ScreenLockPassWord(pp);
        }
    }
}
