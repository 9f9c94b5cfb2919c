/*
 * Opens the goods sales price analysis. A parameter table carrying the caller's power detail
 * string and mode P goes with the analysis condition to MenuFunc.LoadMenuMul.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 商品销售价格分析表
    /// </summary>
    public class PtypeSaleAnalyseShowMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            //查询条件传到查询界面.......................................................................
            IHashObject para = new HashObject();
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;
            para["cMode"] = "P";
            // The final false keeps this in line with the customer price analysis menu, so only
            // the condition, mode and page file differ.
            MenuFunc.LoadMenuMul(reportFilters.SellPTypeAnalyseCondition(), string.Format("{0}/SaleManage/Report/PTypePriceAnalyse.gaml", SysDef.appFilePath), para, parameters.LoadParams, false);
        }
    }
}
