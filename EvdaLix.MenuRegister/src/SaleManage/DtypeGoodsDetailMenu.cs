/*
 * Opens the category goods sales detail report, reusing SellPtypeDetailCondition and
 * PTypeSaleDetail.gaml with its own parameter table.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 类别商品销售明细表
    /// </summary>
    public class DtypeGoodsDetailMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            //查询条件传到查询界面.......................................................................
            IHashObject para = new HashObject();
            // powerdetail copies the caller's LoadParams.powerDetailStr, so the page receives the
            // same string the menu was opened with.
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;
            para["lMode"] = "0";
            // D selects this variant. lMode and Custom1 stay the same as in the brand and supplier
            // variants.
            para["cMode"] = "D";
            para["Custom1"] = "4";
            MenuFunc.LoadMenuMul(reportFilters.SellPtypeDetailCondition(), string.Format("{0}/SaleManage/Report/PTypeSaleDetail.gaml", SysDef.appFilePath), para, parameters.LoadParams, false);
        }
    }
}
