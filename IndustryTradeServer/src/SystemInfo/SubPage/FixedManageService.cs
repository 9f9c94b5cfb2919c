/*
 * A page service whose Initialize adds nothing beyond the base PageService setup.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    /// <summary>
    /// 固定资产管理
    /// </summary>
    public class FixedManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
