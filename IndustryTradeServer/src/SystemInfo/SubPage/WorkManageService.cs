/*
 * A page service with no web methods of its own. Its Initialize only runs the base PageService
 * setup.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    /// <summary>
    /// 工作管理
    /// </summary>
    public class WorkManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
         
    }
}
