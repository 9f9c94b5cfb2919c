/*
 * Fetches nineteen controls of a voucher-audit dialog into internal fields and subscribes handlers
 * for only two of them. The controls are an image, four VPanels, four labels, a grid, two date
 * edits, a drop-down, two number edits and four buttons. The begin-number and end-number edits
 * report changes to RecordationAuditAction. The grid, the dates, the voucher-type drop-down and
 * all four buttons get no handler in this method. Each field remains null until InitializeAction
 * runs, so reading one earlier yields null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class RecordationAuditForm : Form
    {
        internal Galbenia.Windows.Controls.Image imgLeft;
        internal Galbenia.Windows.Controls.VPanel pnl0;
        internal Galbenia.Windows.Controls.Label lblRecord;
        internal Galbenia.Windows.Controls.VPanel pnl1;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grdMain;
        internal Galbenia.Windows.Controls.VPanel pnl2;
        internal Galbenia.Windows.Controls.DateEdit edtBeginDate;
        internal Galbenia.Windows.Controls.DateEdit edtEndDate;
        internal Galbenia.Windows.Controls.DropDownEdit cmbVoucherType;
        internal Galbenia.Windows.Controls.NumberEdit edtBeginNo;
        internal Galbenia.Windows.Controls.NumberEdit edtEndNo;
        internal Galbenia.Windows.Controls.Label lblVoucherTypeInfo;
        internal Galbenia.Windows.Controls.VPanel pnl3;
        internal Galbenia.Windows.Controls.Label lblTotalNum;
        internal Galbenia.Windows.Controls.Label lblSuccessNum;
        internal Galbenia.Windows.Controls.Button btnCallVoucher;
        internal Galbenia.Windows.Controls.Button btnPreStep;
        internal Galbenia.Windows.Controls.Button btnNextStep;
        internal Galbenia.Windows.Controls.Button btnOK;

        protected override void InitializeAction()
        {
            // Each lookup string matches the field's own name, so renaming a field here means
            // keeping the string in step with the control name in the layout.
            this.imgLeft = this.GetControl<Galbenia.Windows.Controls.Image>("imgLeft");
            this.pnl0 = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnl0");
            this.lblRecord = this.GetControl<Galbenia.Windows.Controls.Label>("lblRecord");
            this.pnl1 = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnl1");
            this.grdMain = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grdMain");
            this.pnl2 = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnl2");
            this.edtBeginDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBeginDate");
            this.edtEndDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtEndDate");
            this.cmbVoucherType = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cmbVoucherType");
            this.edtBeginNo = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtBeginNo");
            this.edtEndNo = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtEndNo");
            this.lblVoucherTypeInfo = this.GetControl<Galbenia.Windows.Controls.Label>("lblVoucherTypeInfo");
            this.pnl3 = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnl3");
            this.lblTotalNum = this.GetControl<Galbenia.Windows.Controls.Label>("lblTotalNum");
            this.lblSuccessNum = this.GetControl<Galbenia.Windows.Controls.Label>("lblSuccessNum");
            this.btnCallVoucher = this.GetControl<Galbenia.Windows.Controls.Button>("btnCallVoucher");
            this.btnPreStep = this.GetControl<Galbenia.Windows.Controls.Button>("btnPreStep");
            this.btnNextStep = this.GetControl<Galbenia.Windows.Controls.Button>("btnNextStep");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");

            // The cast throws InvalidCastException if Action is not a RecordationAuditAction, and
            // no handler is attached in that case.
            RecordationAuditAction action = (RecordationAuditAction)this.Action;

            // The begin and end numbers have separate handlers, so each edit's change arrives at
            // its own method instead of a shared one that would have to test sender.
            edtBeginNo.Change += new EventHandler(action.BeginNo_Change);
            edtEndNo.Change += new EventHandler(action.EndNo_Change);
        }
    }
}
