/*
 * Page service with no behavior of its own; Initialize only runs the base page initialization.
 */
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 计算器
    /// </summary>
    public class CalcService : PageService
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion
    }
}
