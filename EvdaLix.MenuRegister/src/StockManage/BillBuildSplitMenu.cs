/*
 * Opens the BillBuildSplit page via PageManager.ShowPage for a new bill. The HashObject carries
 * vchtype 16, BillOpenType.New and the caller's power-detail string, and the page path is prefixed
 * with CommonProduct.ProductName.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.StockManage
{
    public class BillBuildSplitMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            param["vchtype"] = 16;
            param["BillOpenType"] = TBillOpenType.New;
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/StockManage/Bills/BillBuildSplit.gaml", CommonProduct.ProductName), param);
        }
    }
}
