/*
 * Base class for the current-account subject report services. On initialization it stores the
 * current accounting year, followed by 年, in Context. It also exposes two web methods that pass
 * the query hash straight to MtypeAccountDAL, one for the account book list and one for the
 * opening balances.
 */
using Galbenia.Web.Script;
using System.Data;
using IndustryTradeServer.FAManage.Common;
using Galbenia.Web.Ajax;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 往来科目账表父类
    /// </summary>
    public abstract class MtypeAccountParentService : FAManageService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            Context["accountYear"] = CommonFunc.GetSysValue("CurrentYear") + "年";
        }

        /// <summary>
        /// 获取当前帐套列表
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetAccountBook(IHashObject queryParams)
        {
            // Both web methods add no logic of their own; all filtering happens in the DAL call.
            return MtypeAccountDAL.GetAccountBook(queryParams);
        }

        /// <summary>
        /// 获取期初
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject GetBeginData(IHashObject queryParams)
        {
            return MtypeAccountDAL.GetBeginData(queryParams);
        }
    }
}
