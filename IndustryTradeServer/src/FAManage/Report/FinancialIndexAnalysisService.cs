/*
 * Financial index analysis page. After the base FAManageService setup, it exposes only the current
 * year from CommonFunc.GetCurrentYear, under the key CurrentYear.
 */
namespace IndustryTradeServer.FAManage.Report
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using IndustryTradeServer.FAManage.Common;
    using IndustryTradeServer.FAManage.DAL.Report;
    using ServerCommonLibrary.Common;
    using System.Runtime.CompilerServices;

    public class FinancialIndexAnalysisService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["CurrentYear"] = CommonFunc.GetCurrentYear();
        }
    }
}
