using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using IndustryTradeServer.CAManage.Common;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Controls;

namespace IndustryTradeServer.CAManage.Report
{
    public class BTypeComeAndGoService : CSComeAndGoBaseService
    {
        public override void Initialize()
        {
            // All behaviour comes from the come-and-go base service.
            base.Initialize();
        }
    }
}
