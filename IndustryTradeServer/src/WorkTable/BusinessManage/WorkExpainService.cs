/*
 * Provides the work description page with only the base page initialisation.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage
{
    /// <summary>
    /// 工作说明
    /// </summary>
    public class WorkExpainService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
