/*
 * Opens the brand goods sales detail report by building the shared goods-sales-detail query
 * condition and passing it, the page path and a parameter table to MenuFunc.LoadMenuMul.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 品牌商品销售明细表
    /// </summary>
    public class BrandGoodsDetailMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            //查询条件传到查询界面.......................................................................
            IHashObject para = new HashObject();
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;
            para["lMode"] = "0";
            // cMode is the only value that differs from DtypeGoodsDetailMenu and
            // KtypeGoodsDetailMenu, which load the same condition and the same
            // PTypeSaleDetail.gaml with D and K.
            para["cMode"] = "H";
            para["Custom1"] = "4";
            MenuFunc.LoadMenuMul(reportFilters.SellPtypeDetailCondition(), string.Format("{0}/SaleManage/Report/PTypeSaleDetail.gaml", SysDef.appFilePath), para, parameters.LoadParams, false);        
        }
    }
}
