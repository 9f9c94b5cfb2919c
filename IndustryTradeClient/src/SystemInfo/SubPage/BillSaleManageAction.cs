/*
 * Shows a page of image buttons, each passing the function number stored in its Tag to
 * MenuCheckAction.OpenFunctionFrom.
 */
using System;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.SystemInfo.SubPage.Proxy;

using ClientCommonLibrary.Common;
using System.Windows;

using CommonClient.Common;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    public class BillSaleManageAction : PageAction<BillSaleManageForm, BillSaleManageServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            CommonFunc.SetImageButtonPNG(Form);
        }

        internal void DoClick(object sender, EventArgs e)
        {
            FrameworkElement btn = sender as FrameworkElement;
            // The Tag must hold integer text, so a Tag of "12" passes 12; a non-numeric Tag makes
            // int.Parse throw.
            int chgFm = int.Parse(btn.Tag.ToString());
            MenuCheckAction.OpenFunctionFrom(chgFm);
        }

        public BillSaleManageAction(BillSaleManageForm form) : base(form) { }
        public BillSaleManageAction() : base() { }
        protected override BillSaleManageForm CreateForm()
        {
            return GamlReader.LoadForm<BillSaleManageForm>("SystemInfo/SubPage/BillSaleManage.gaml");
        }
    }
}
