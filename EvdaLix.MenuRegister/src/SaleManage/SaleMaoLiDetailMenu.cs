/*
 * Opens the sales gross profit detail table as a dynamic-condition report with its caption and
 * page path.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 销售毛利明细表
    /// </summary>
    public class SaleMaoLiDetailMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // null is passed where PSaleCostQueryMenu supplies its parameter table.
            MenuFunc.LoadDynamicCondReport("销售毛利明细表", true, string.Format("{0}/SaleManage/Report/SaleMaoLIDetail.gaml", SysDef.appFilePath), null, parameters.LoadParams, false, false);
        }
    }
}
