/*
 * Page service that adds nothing beyond the base PageService initialization.
 */
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

namespace Galbenia.XiWa.UI
{
    public class CorrelativeActionConfigService : PageService
    {
        /// <summary>
        /// 初始化页面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
