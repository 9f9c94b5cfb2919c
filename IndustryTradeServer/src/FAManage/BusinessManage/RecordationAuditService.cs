/*
 * Exposes one web method that saves voucher audit data by passing the caller's parameters straight
 * to the business-management data layer and returning its result, on top of the voucher lookups
 * inherited from the parent service.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 凭证审核服务
    /// </summary>
    public class RecordationAuditService : RecordationParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 保存凭证审核信息
        /// </summary>
        [WebMethod]
        public IHashObject SaveAudit(IHashObject saveParams)
        {
            return BusinessManageDAL.SaveRecordationAudit(saveParams);
        }
    }
}
