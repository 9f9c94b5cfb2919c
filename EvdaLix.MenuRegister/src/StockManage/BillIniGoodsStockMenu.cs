/*
 * Opens the BillIniGoodsStock page via PageManager.ShowPage for a new bill. The vchtype is the
 * named VchType.OpenInventory value, not a literal; it travels with BillOpenType.New and the
 * caller's power-detail string in one HashObject.
 */
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.StockManage
{
    public class BillIniGoodsStockMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            param["vchtype"] = VchType.OpenInventory;
            param["BillOpenType"] = TBillOpenType.New;
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/StockManage/Bills/BillIniGoodsStock.gaml", CommonProduct.ProductName),param);
        }
    }
}
