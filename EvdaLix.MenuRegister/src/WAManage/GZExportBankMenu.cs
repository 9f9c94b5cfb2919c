/*
 * Opens GZExportBank.gaml, under the product folder, as a modal page via PageManager.ShowModal,
 * with no parameters and no query condition.
 */
using System.Windows;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
namespace EvdaLix.MenuRegister.WAManage
{
    public class GZExportBankMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowModal(string.Format("{0}/WAManage/Report/GZExportBank.gaml", CommonProduct.ProductName));
        }
    }
}
