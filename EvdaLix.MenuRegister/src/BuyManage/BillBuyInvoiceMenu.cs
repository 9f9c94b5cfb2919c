/*
 * Asks the user to pick an invoicing mode in a two-option radio dialog titled 请选择开票方式, then opens
 * the purchase invoice page from the dialog's Ok handler. The handler builds the same voucher
 * type, open mode and permission parameters as the other purchase bill menus, and it adds the
 * dialog's "result" value as billtypemode.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.CommonBox;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-采购发票菜单
    /// </summary>
    public class BillBuyInvoiceMenu : IMenu
    {
        /// <summary>
        /// 采购-采购发票菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            // The options are 按单据 (by bill) and 按存货 (by inventory item).
            MultiRadioBoxAction queryform = new MultiRadioBoxAction(new string[] { "按单据", "按存货" });
            queryform.PageParams["title"] = "请选择开票方式";
            queryform.Form.ShowModal();
            queryform.Form.Ok += (sender, e) =>
            {
                IHashObject addParams = new HashObject();
                addParams["vchtype"] = (int)VchType.BUYINVOICE;
                addParams["BillOpenType"] = TBillOpenType.NORMAL;
                addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
                // result is read as an int from the form's PageParams at the time Ok fires. The
                // page opens only from this handler.
                addParams["billtypemode"] = queryform.Form.PageParams.GetValue<int>("result");

                string url = string.Format("{0}/BuyManage/Bills/BillBuyInvoice.gaml", Assemblys.str_IndustryTrade);
                PageManager.ShowPage(url, addParams);
            };
        }
    }
}
