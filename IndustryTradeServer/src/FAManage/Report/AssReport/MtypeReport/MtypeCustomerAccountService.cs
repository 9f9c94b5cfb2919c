/*
 * Page service for the project-by-counterparty analysis report that adds nothing of its own: its
 * only member is an Initialize override that calls MtypeAccountParentService, so any other
 * behaviour is inherited from that base.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;
using CommonServer;
using Galbenia.Web;
using CommonServer.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 项目往来单位分析表
    /// </summary>
    public class MtypeCustomerAccountService : MtypeAccountParentService
    {	
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
