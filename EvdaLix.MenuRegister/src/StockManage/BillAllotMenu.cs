/*
 * Opens the BillAllot page via PageManager.ShowPage for entering a new bill. A HashObject carries
 * vchtype 21, BillOpenType.New and the caller's power-detail string, and the page path is prefixed
 * with CommonProduct.ProductName.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.StockManage
{
    public class BillAllotMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            param["vchtype"] = 21;
            param["BillOpenType"] = TBillOpenType.New;
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/StockManage/Bills/BillAllot.gaml", CommonProduct.ProductName), param);
        }
    }
}
