/*
 * Opens the per-document sales gross profit table through MenuFunc.LoadDynamicCondReport, giving
 * it a caption, the page path and a small parameter table.
 */
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    public class PSaleCostQueryMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject para = new HashObject();
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // Draft and VchType are stored as ints, unlike the string values most other menus
            // place in their tables.
            para["Draft"] = 2;  //单据类型
            para["VchType"] = 0;    //查询类型
            MenuFunc.LoadDynamicCondReport("销售按单毛利表", true, string.Format("{0}/SaleManage/Report/PSaleCostQuery.gaml", SysDef.appFilePath), para, parameters.LoadParams, false, false);
        }
    }
}
