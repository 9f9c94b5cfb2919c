/*
 * Adds no behaviour of its own: Initialize only calls the base MtypeAccountParentService
 * initialization, so all of its work comes from that base class.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 职员类别余额表服务
    /// </summary>
    public class MtypeEmployeeAccountService : MtypeAccountParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

    }
}
