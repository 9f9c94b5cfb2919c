/*
 * Opens the supplier goods sales detail report using the shared goods sales detail condition and
 * page, set apart only by the values in its parameter table.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 供应商商品销售明细表
    /// </summary>
    public class KtypeGoodsDetailMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            //查询条件传到查询界面.......................................................................
            IHashObject para = new HashObject();
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;

            para["lMode"] = "0";
            // K is this variant's mode. BrandGoodsDetailMenu uses H and DtypeGoodsDetailMenu uses
            // D, with lMode 0 and Custom1 4 in all three.
            para["cMode"] = "K";
            para["Custom1"] = "4";
            MenuFunc.LoadMenuMul(reportFilters.SellPtypeDetailCondition(), string.Format("{0}/SaleManage/Report/PTypeSaleDetail.gaml", SysDef.appFilePath), para, parameters.LoadParams, false);        
        }
    }
}
