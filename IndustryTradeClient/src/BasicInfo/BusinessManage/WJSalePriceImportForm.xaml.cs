/*
 * Stores four named controls and wires two events to WJSalePriceImportAction: the edit box's
 * ButtonClick goes to DoEditOnClick and the OK button's Click goes to DoBtnOkClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public class WJSalePriceImportForm : Form
    {
        internal ButtonEdit edit;
        internal Galbenia.Windows.Controls.Label lblHint;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal CloseButton btnCancel;

        protected override void InitializeAction()
        {
            this.edit = this.GetControl<ButtonEdit>("edit");
            this.lblHint = this.GetControl<Galbenia.Windows.Controls.Label>("lblHint");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            // btnCancel is looked up and stored, but this method attaches no handler to it.
            this.btnCancel = this.GetControl<CloseButton>("btnCancel");
            IndustryTradeClient.BasicInfo.BusinessManage.WJSalePriceImportAction action = (IndustryTradeClient.BasicInfo.BusinessManage.WJSalePriceImportAction)this.Action;
            // DoEditOnClick is reached through the edit control's ButtonClick event, not through a
            // plain Click.
            this.edit.ButtonClick += action.DoEditOnClick;
            this.btnOK.Click += action.DoBtnOkClick;
        }
    }
}
