/*
 * Abstract base for the voucher entry and audit page services: it adds two web methods that read
 * voucher-type rows and per-operator voucher status rows from the business-management data layer
 * and return them unchanged as DataTables.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System.Data;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 凭证录入审核父类服务
    /// </summary>
    public abstract class RecordationParentService : IndustryTradeServer.FAManage.Common.FAManageService
    {
        /// <summary>
        /// Adds nothing to the base initialization; derived services such as the audit service
        /// reach it through base.Initialize().
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 获取凭证字数据
        /// <summary>
        /// 获取凭证字数据
        /// </summary>
        [WebMethod]
        public DataTable GetVoucherType()
        {
           return BusinessManageDAL.GetVoucherType();
        }
        #endregion

        #region 获取状态
        /// <summary>
        /// 获取状态
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetVoucherData(string operatorId)
        {
            return BusinessManageDAL.GetVoucherData(operatorId);
        }
        #endregion
    }
}
