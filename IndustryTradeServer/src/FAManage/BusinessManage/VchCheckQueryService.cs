/*
 * Puts the current accounting period's start and end dates into the page Context after the base
 * initialization runs.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class VchCheckQueryService : PageService
    {
        #region Initialize

        public override void Initialize()
        {
            base.Initialize();

            Context["CurrPeriodToStartDate"] = CommonFunc.CurrPeriodToStartDate();
            Context["CurrPeriodToEndDate"] = CommonFunc.CurrPeriodToEndDate();
        }
        
        #endregion
    }
}
