/*
 * Page service with no web methods of its own; initialization runs only the base PageService
 * setup.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 仓库管理
    /// </summary>
    public class StockInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
