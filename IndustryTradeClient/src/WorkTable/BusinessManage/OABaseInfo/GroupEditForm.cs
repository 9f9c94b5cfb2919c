/*
 * Binds a small edit dialog: a text editor, an OK button and a cancel button are looked up by
 * name. Only the OK button's click is given to the GroupEditAction's btnOKClick handler.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using ClientCommonLibrary;

    public class GroupEditForm : Form
    {
        internal TextEdit edtFullName;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal CancelButton btnCancel;

        public GroupEditForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            edtFullName = GetControl<TextEdit>("edtFullName");
            btnOK = GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            // btnCancel is a CancelButton, and neither it nor edtFullName gets a handler in this
            // method.
            btnCancel = GetControl<CancelButton>("btnCancel");

            GroupEditAction action = (GroupEditAction)this.Action;
            btnOK.Click += action.btnOKClick;
        }
    }
}
