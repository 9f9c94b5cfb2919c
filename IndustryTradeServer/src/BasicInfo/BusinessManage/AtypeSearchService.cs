/*
 * A page service with no behaviour of its own: its initialization only runs the inherited setup.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Web;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class AtypeSearchService : PageService
    {
        #region 初始化service
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion
    }
}
