/*
 * Binds an operator-information dialog's three button editors and two buttons to an
 * OperatorInfoAction, after looking each control up by name.
 */
using Galbenia.Windows.Controls;
using System;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class OperatorInfoForm : Form
    {
        internal ButtonEdit edtUserCode;
        internal ButtonEdit edtFullName;
        internal ButtonEdit edtGroup;
        internal Button btnOK;
        internal Button btnClose;

        public OperatorInfoForm()
        {
        }

        protected override void InitializeAction()
        {
            edtUserCode = GetControl<ButtonEdit>("edtUserCode");
            edtFullName = GetControl<ButtonEdit>("edtFullName");
            edtGroup = GetControl<ButtonEdit>("edtGroup");
            btnOK = GetControl<Button>("btnOK");
            btnClose = GetControl<Button>("btnClose");

            // The user code and full name editors share doSelectEtype, so the button on either one
            // runs the same handler. The group editor has its own handler.
            OperatorInfoAction action = (OperatorInfoAction)Action;
            edtUserCode.ButtonClick += action.doSelectEtype;
            edtFullName.ButtonClick += action.doSelectEtype;
            edtGroup.ButtonClick += action.doSelectGroup;
            btnOK.Click += action.DobtnOKClick;
            btnClose.Click += action.DobtnCloseClick;
        }
    }
}
