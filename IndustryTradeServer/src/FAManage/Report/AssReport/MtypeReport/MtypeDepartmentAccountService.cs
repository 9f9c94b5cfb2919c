/*
 * Page service for this department account report that adds no behavior; Initialize only defers to
 * the inherited account service setup.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeDepartmentAccountService : MtypeAccountParentService
    {

        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
