/*
 * Sets up the receivable and payable account analysis, leaving all behaviour to
 * AtypeAnalysisParentService.
 */
using Galbenia.Web.Ajax;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    /// <summary>
    /// 往来科目分析
    /// </summary>
    public class AtypeCustomerAnalysisService : AtypeAnalysisParentService
    {
        #region 报表初始化
        public override void Initialize()
        {
            base.Initialize();
        }

        #endregion
    }
}
