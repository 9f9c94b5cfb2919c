/*
 * Page service for the account print configuration page; its Initialize only runs PageService's.
 */
using Galbenia.Web.Ajax;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class AtypePrintConfigService : PageService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
