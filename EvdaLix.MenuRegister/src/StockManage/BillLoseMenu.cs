/*
 * Opens the BillLose page via PageManager.ShowPage for a new bill. Its parameter HashObject
 * carries vchtype 9, BillOpenType.New and the caller's power-detail string, and the page path is
 * prefixed with CommonProduct.ProductName.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;

namespace EvdaLix.MenuRegister.StockManage
{
    public class BillLoseMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            param["vchtype"] = 9;
            param["BillOpenType"] = TBillOpenType.New;
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/StockManage/Bills/BillLose.gaml", CommonProduct.ProductName), param);
        }
    }
}
