/*
 * Chart data service for bar drawing. GetGridData forwards the account id, the ai_Account value,
 * the start and end periods and the currency id unchanged to BusinessManageDAL.P_XIWA_GetDrawBar
 * and returns its table as is, while Initialize adds nothing to the base setup.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.Report
{
    public class GetDrawBarCWService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetGridData(string AtypeIdBak, int ai_Account, int AStartPeriod, int AEndPeriod, int AForeignId)
        {
            return BusinessManageDAL.P_XIWA_GetDrawBar(AtypeIdBak, ai_Account,AStartPeriod,AEndPeriod,AForeignId);
        }
       
    }
}
