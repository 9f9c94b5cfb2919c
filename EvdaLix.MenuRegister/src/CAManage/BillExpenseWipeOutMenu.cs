/*
 * Opens BillExpenseWipeOut.gaml in add mode, passing vchtype 145 and the caller's powerdetail
 * string in a new parameter hash.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 个人往来--费用报销单
	/// </summary>
    public class BillExpenseWipeOutMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            // Every bill menu in this folder sends the same three keys and differs only in this
            // vchtype value and the page path.
            param["vchtype"] = 145;
            param["BillOpenType"] = TBillOpenType.Add;           
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillExpenseWipeOut.gaml", DownPath.IndustryTrade), param);
        }

        #endregion       
    }
}
