/*
 * Page service that puts its PageParams object into the client context under dataSource; it has no
 * web methods and no database access.
 */
using Galbenia.Web;
using System.Web.UI;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data.SqlClient;
using System.Web;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class PassTokenBindService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["dataSource"] = PageParams;
        }
    }
}
