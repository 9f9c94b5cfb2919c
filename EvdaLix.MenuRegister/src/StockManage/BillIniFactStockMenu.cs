/*
 * Opens the BillIniFactStock page via PageManager.ShowPage for a new bill. Unlike most bill
 * entries, the vchtype comes from the named VchType.OpenInventoryEx value rather than a literal,
 * alongside BillOpenType.New and the caller's power-detail string.
 */
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.StockManage
{
    public class BillIniFactStockMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            param["vchtype"] = VchType.OpenInventoryEx;
            param["BillOpenType"] = TBillOpenType.New;
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/StockManage/Bills/BillIniFactStock.gaml", CommonProduct.ProductName), param);
        }
    }
}
