using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage {
    /// <summary>
    /// 描述：初始化结果提示画面
    /// </summary>
    public class IniHintResultService : PageService
    {
        public override void Initialize() {
            base.Initialize();
        }
    }
}
