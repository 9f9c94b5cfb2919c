/*
 * Gives the subject hint page read and write access to named system values. Both web methods pass
 * the name, and on write the value, straight to CommonFunc.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 科目提示
    /// </summary>
    public class RARPSubjectHintService : PageService
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion

        [WebMethod,NeedSyncProxy]
        public void SetSysValue(string name, string value)
        {
            // Nothing is returned, so the caller gets no sign of whether the value was stored.
            ServerCommonLibrary.Common.CommonFunc.SetSysValue(name, value);
        }
        [NeedSyncProxy,WebMethod]
        public string GetSysValue(string name)
        {
            return ServerCommonLibrary.Common.CommonFunc.GetSysValue(name);
        }
    }
}
