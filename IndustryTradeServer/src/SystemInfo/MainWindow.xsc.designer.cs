using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Carpa;

namespace IndustryTradeServer.SystemInfo
{
    public class MainWindowService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 取得功能限制设置
        /// <summary>
        /// 根据功能号取得限制设置
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool GetLimit(int funNo)
        {
            return CommonFunc.GetLimit(funNo);
        }
        #endregion
    }
}
