/*
 * Exposes one web method that rebuilds system data: it removes attachments chosen by the app and
 * tast flags, then passes the current user id and all flags to one rebuild procedure.
 */
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class SystemRebuildService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Galbenia.Web.Script.HashObject ht = new Galbenia.Web.Script.HashObject();
        }

        [WebMethod]
        public void SystemRebuildProc(int clearStart, int clearDraft,
            int orderStore, int cash, int app, int tast,
            int info, int calendar)
        {
            OASystemProc.DelSQAffix(app);
            OASystemProc.DelRWAffix(tast);
            // The argument array is positional, so its order must match the procedure; the -1 and
            // 0 literals sit between clearDraft and orderStore and after orderStore.
            SystemInfoProc.P_GBL_SystemReBuild(new object[]{CurrentUser.GetCurrentUserId(),clearStart,clearDraft,-1,orderStore,0,cash,
                app,tast,info,calendar });
        }
    }
}
