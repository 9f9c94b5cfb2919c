/*
 * Sales arrangement report service with no logic of its own: Initialize only calls the
 * SellGatherBaseService implementation.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using Common = ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// 本类主要用于处理本系统销售安排表
    /// </summary>
    public class HTypeSaleArrangeMentPostService : SellGatherBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
