/*
 * Page service for showing export errors; Initialize only runs the base PageService initialization
 * and adds nothing to the page context.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data.SqlClient;
using Galbenia.Web;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class ShowExportErrorService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
