/*
 * Navigation page whose image buttons all reach DoClick, which opens the function whose number is
 * stored in the clicked element's Tag.
 */
using System;
using System.Windows;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    /// <summary>
    /// 账本导航页：每个图片按钮的 Tag 是功能号，点击打开该功能（同其他导航子页）
    /// </summary>
    public class LedgerManageAction : PageAction<LedgerManageForm, IndustryTradeServer.SystemInfo.SubPage.Proxy.LedgerManageServiceProxy>
    {
        /// <summary>
        /// 凭证按钮
        /// </summary>
        internal void DoPZClick(object sender, EventArgs e)
        {
            DoClick(sender, e);
        }

        internal void DoClick(object sender, EventArgs e)
        {
            FrameworkElement btn = sender as FrameworkElement;
            // The Tag must hold an integer as text, because int.Parse throws on anything else. A
            // sender that is not a FrameworkElement, or that has no Tag, fails before the parse.
            MenuCheckAction.OpenFunctionFrom(int.Parse(btn.Tag.ToString()));
        }

        public LedgerManageAction(LedgerManageForm form) : base(form) { }

        public LedgerManageAction() { }

        protected override LedgerManageForm CreateForm()
        {
            return GamlReader.LoadForm<LedgerManageForm>("SystemInfo/SubPage/LedgerManage.gaml");
        }
    }
}
