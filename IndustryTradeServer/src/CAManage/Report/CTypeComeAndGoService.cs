/*
 * Customer receivables-and-payables report service that adds nothing to CSComeAndGoBaseService;
 * its Initialize only calls the base.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.CAManage.Report
{
    public class CTypeComeAndGoService : CSComeAndGoBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

    }
}
