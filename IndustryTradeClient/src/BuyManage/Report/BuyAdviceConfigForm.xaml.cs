/*
 * Stores nine check boxes and an OK button from the form and sends the OK button's Click to
 * BuyAdviceConfigAction.btnOKClick. None of the check boxes gets a handler here. They are only
 * looked up and kept in internal fields, so any reading of their state happens in code outside
 * this method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BuyManage.Report
{
    public class BuyAdviceConfigForm : Form
    {
        /// <summary>
        /// Each check box field is assigned by GetControl with a name string equal to the field's
        /// name, so renaming either one means updating the other to match.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox chkStockQty;
        internal Galbenia.Windows.Controls.CheckBox chkSafeQty;
        internal Galbenia.Windows.Controls.CheckBox chkBuyQty;
        internal Galbenia.Windows.Controls.CheckBox chkSaleQty;
        internal Galbenia.Windows.Controls.CheckBox chkSaleBill;
        internal Galbenia.Windows.Controls.CheckBox chkSaleBackBill;
        internal Galbenia.Windows.Controls.CheckBox chkCommissionBill;
        internal Galbenia.Windows.Controls.CheckBox chkCommissionBackBill;
        internal Galbenia.Windows.Controls.CheckBox chkOutLibBill;
        internal Galbenia.Windows.Controls.Button btnOK;

        protected override void InitializeAction()
        {
            this.chkStockQty = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkStockQty");
            this.chkSafeQty = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkSafeQty");
            this.chkBuyQty = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkBuyQty");
            this.chkSaleQty = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkSaleQty");
            this.chkSaleBill = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkSaleBill");
            this.chkSaleBackBill = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkSaleBackBill");
            this.chkCommissionBill = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkCommissionBill");
            this.chkCommissionBackBill = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkCommissionBackBill");
            this.chkOutLibBill = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkOutLibBill");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            // The explicit cast ties this form to BuyAdviceConfigAction. If Action is of any other
            // type, the cast throws InvalidCastException before btnOK is wired.
            IndustryTradeClient.BuyManage.Report.BuyAdviceConfigAction action = (IndustryTradeClient.BuyManage.Report.BuyAdviceConfigAction)this.Action;
            this.btnOK.Click += action.btnOKClick;
        }
    }
}
