/*
 * The class binds a result grid and two buttons, and routes only the OK click to
 * IniHintResultAction.BtnOkClick.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class IniHintResultForm : Form
    {
        internal CMXWGrid gridHintResult;
        internal Button btnOk;
        internal CloseButton btnCancel;

        #region - InitializeAction -----------------------------------------------------------
        protected override void InitializeAction()
        {
            this.gridHintResult = this.GetControl<CMXWGrid>("gridHintResult");
            this.btnOk = this.GetControl<Button>("btnOk");
            // btnCancel is a CloseButton, and no handler is attached to it here.
            this.btnCancel = this.GetControl<CloseButton>("btnCancel");
            IniHintResultAction action = (IniHintResultAction)this.Action;
            this.btnOk.Click += new EventHandler(action.BtnOkClick);
        }
        #endregion - InitializeAction -

    }
}
