/*
 * Page service for the account balance page that adds nothing to the base PageService
 * initialization.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 科目余额表
    /// </summary>
    public class InputOfterVoucherService : PageService
    {
        /// <summary>
        /// 初始页面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();            
        }
    }
}
