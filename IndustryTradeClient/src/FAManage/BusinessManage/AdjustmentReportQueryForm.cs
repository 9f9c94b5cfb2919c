/*
 * Binds a query dialog's controls to typed fields and sends its two buttons to
 * AdjustmentReportQueryAction. InitializeAction first looks up each control by its name string. It
 * then casts the form's Action to that action type and subscribes the OK and close clicks. The
 * range selectors, the period drop-downs and edtForeign get no handlers here, so the action reads
 * them through these internal fields.
 */
namespace IndustryTradeClient.FAManage.BusinessManage {
    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    
    
    public class AdjustmentReportQueryForm : Form {
        internal XWSelectorEdit edtAtypeBegin;

        internal XWSelectorEdit edtAtypeEnd;

        internal DropDownEdit cmbBeginPeriod;

        internal DropDownEdit cmbEndPeriod;

        internal CMXWSelectorEdit edtForeign;

        internal Button btnOk;

        internal Button btnClose;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.edtAtypeBegin = base.GetControl<XWSelectorEdit>("edtAtypeBegin");
            this.edtAtypeEnd = base.GetControl<XWSelectorEdit>("edtAtypeEnd");
            this.cmbBeginPeriod = base.GetControl<DropDownEdit>("cmbBeginPeriod");
            this.cmbEndPeriod = base.GetControl<DropDownEdit>("cmbEndPeriod");
            this.edtForeign = base.GetControl<CMXWSelectorEdit>("edtForeign");
            this.btnOk = base.GetControl<Button>("btnOk");
            this.btnClose = base.GetControl<Button>("btnClose");
            // This cast throws InvalidCastException if Action holds any other type, so this form
            // only works paired with AdjustmentReportQueryAction.
            AdjustmentReportQueryAction action = (AdjustmentReportQueryAction)(this.Action);
            this.btnOk.Click += new System.EventHandler(action.DobtnOkClick);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
        }
    }
}
