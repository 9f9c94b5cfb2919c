/*
 * Checks a print password for the client by passing the mode "C" and the password to a
 * stored-procedure wrapper and returning its integer result unchanged.
 */
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.CommonBox
{
    public class InputPrintPassService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        [WebMethod]
        public int CheckPsw(string password)
        {
            object[] parms = new object[3];
            parms[0] = "C";
            parms[1] = password;

            return SystemInfoProc.P_GBL_PrintPassword(parms);
        }
    }

}
