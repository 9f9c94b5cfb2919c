/*
 * Exposes one web method that passes a client id straight to PushServiceDelegate.DoUserQuit, with
 * no checks of its own.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace CommonServer.Common
{
    public class PushServiceUserQuit : PageService
    {
        [WebMethod, NeedSyncProxy]
        public void UserQuit(string clientid)
        { 
            PushServiceDelegate.DoUserQuit(clientid);
        }
    }
}
