/*
 * Opens the wholesale sales summary by brand and category, passing a parameter table with mode B
 * to MenuFunc.LoadMenuMul.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 批发销售按品牌类别汇总表
    /// </summary>
    public class ShowSaleMaoLiHZMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            //查询条件传到查询界面
            IHashObject para = new HashObject();
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;
            para["cMode"] = "B";
            // The condition comes from StockDlyCondition and the trailing flag is true, whereas
            // the customer price analysis menu, which also uses mode B, passes false.
            MenuFunc.LoadMenuMul(reportFilters.StockDlyCondition(), string.Format("{0}/SaleManage/Report/ShowSaleMaoLihz.gaml", SysDef.appFilePath), para, parameters.LoadParams,true);
         }
    }
}
