/*
 * A report service that adds nothing to CSComeAndGoBaseService; its Initialize only runs the base
 * setup.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.CAManage.Report
{
    public class BTypeComeAndGoService : CSComeAndGoBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
