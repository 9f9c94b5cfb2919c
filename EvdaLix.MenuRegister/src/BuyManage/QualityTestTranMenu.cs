/*
 * Builds report query conditions from a default TBasicParams through
 * ReportQueryCondition.QualityTestTran, then hands them to MenuFunc.LoadMenu with the quality
 * inspection detail page path and the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 交易-质量检验单明细表
    /// </summary>
    public class QualityTestTranMenu : IMenu
    {
        public void LoadMenu(ClientCommonLibrary.Common.MenuParameters parameters)
        {
            TBasicParams b = new TBasicParams();
            ReportQueryCondition repCondition = new ReportQueryCondition(b);
            MenuFunc.LoadMenu(repCondition.QualityTestTran(), string.Format("{0}/BuyManage/Bills/QualityTestTran.gaml", Assemblys.str_IndustryTrade), parameters.LoadParams, false);
        }
    }
}
