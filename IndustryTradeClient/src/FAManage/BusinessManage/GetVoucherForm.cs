/*
 * Binds a voucher-type drop-down, a voucher-number spin box and two buttons to a GetVoucherAction,
 * which receives the OK and cancel clicks. The form itself keeps only control references and
 * passes events on.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class GetVoucherForm : Form
    {
        internal DropDownEdit edtVoucherType;
        internal SpinEdit edtVoucherNo;
        internal Button btnOK;

        protected override void InitializeAction()
        {
            this.edtVoucherType = this.GetControl<DropDownEdit>("edtVoucherType");
            this.edtVoucherNo = this.GetControl<SpinEdit>("edtVoucherNo");
            this.btnOK = this.GetControl<Button>("btnOK");
            // The cancel button is fetched only to attach its handler, so no field holds it for
            // the action to read.
            Button __button1 = this.GetControl<Button>("__button1");
            GetVoucherAction act = (GetVoucherAction)this.Action;
            this.btnOK.Click += new EventHandler(act.btnOk_Click);
            __button1.Click += new EventHandler(act.btnCancel_Click);
        }
    }
}
