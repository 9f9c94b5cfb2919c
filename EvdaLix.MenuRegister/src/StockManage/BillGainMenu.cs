/*
 * Opens the BillGain page via PageManager.ShowPage for a new bill. Its parameter HashObject
 * carries vchtype 14, BillOpenType.New and the caller's power-detail string, and the page path is
 * prefixed with CommonProduct.ProductName.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.StockManage
{
    public class BillGainMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            param["vchtype"] = 14;
            param["BillOpenType"] = TBillOpenType.New;
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/StockManage/Bills/BillGain.gaml", CommonProduct.ProductName), param);
        }
    }
}
