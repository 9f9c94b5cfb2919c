/*
 * Opens the customer sales price analysis by building a parameter table for the query page and
 * passing it with the analysis condition to MenuFunc.LoadMenuMul.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 客户销售价格分析表
    /// </summary>
    public class CtypeSaleAnalyseShowMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            //查询条件传到查询界面
            IHashObject para = new HashObject();
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // PtypeSaleAnalyseShowMenu follows the same steps with cMode P and
            // PTypePriceAnalyse.gaml, while this one uses B and the BType page.
            para["cMode"] = "B";
            MenuFunc.LoadMenuMul(reportFilters.SellBTypeAnalyseCondition(), string.Format("{0}/SaleManage/Report/BTypePriceAnalyse.gaml", SysDef.appFilePath), para, parameters.LoadParams, false);
        }
    }
}
