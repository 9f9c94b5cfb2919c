/*
 * Serves a page whose buttons open other functions. The form is loaded from its GAML layout, and
 * its image buttons are set up after base initialization. Every click goes through one handler,
 * which reads the target function from the clicked element's tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SystemInfo.SubPage;
using IndustryTradeServer.SystemInfo.SubPage.Proxy;
using CommonClient.Common;

//SystemInfo/SubPage/BillBuyManage.cs

namespace IndustryTradeClient.SystemInfo.SubPage
{
    /// <summary>
    /// BillBuyManageAction
    /// </summary>
    public class BillBuyManageAction : PageAction<BillBuyManageForm, BillBuyManageServiceProxy>
    {

        #region PageAction 成员
        public override void Initialize()
        {
            base.Initialize();
            CommonFunc.SetImageButtonPNG(this.Form);
        }

        public BillBuyManageAction(BillBuyManageForm form)
            : base(form)
        {
        }

        public BillBuyManageAction()
        {
        }

        protected override BillBuyManageForm CreateForm()
        {
            return GamlReader.LoadForm<BillBuyManageForm>("SystemInfo/SubPage/BillBuyManage.gaml");
        }
        #endregion

        #region 事件处理方法

        internal void DoClick(object sender, EventArgs e)
        {
            FrameworkElement btn = sender as FrameworkElement;
            // The button's Tag must hold an integer function number as text; a missing Tag or
            // non-numeric text throws here before any function is opened.
            MenuCheckAction.OpenFunctionFrom(int.Parse(btn.Tag.ToString()));
        }

        #endregion  


    }
}
