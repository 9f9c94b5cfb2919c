/*
 * Base page service for message pages: Initialize runs the base setup, then the overridable
 * IniContext, which sets the panel flag, an empty list source and the OA/MsgControlPanel URL in
 * Context.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.WorkTable.BusinessManage
{
    public class BaseMessagePageService : PageService
    {
        #region 菜单相关
        public override void Initialize()
        {
            base.Initialize();
            IniContext();
        }
        protected virtual void IniContext()
        {
            base.Context["IsIniPanel"] = true;
            base.Context["listDataSource"] = null;
            base.Context["msgPageUrl"] = "OA/MsgControlPanel";
        }
        #endregion
    }
}
