/*
 * Binds a report form's toolbar, selector and grid to fields and routes their events to a
 * GZDepartmentPayItemAction. btnPrint, printAction, queryParams and the two labels are looked up
 * but get no handler here.
 */
namespace IndustryTradeClient.WAManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    using System.Diagnostics;

    public class GZDepartmentPayItemForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnClose;
        internal Label lblYear;
        internal XWSelectorEdit txtDType;
        internal Label lblPeopleCount;
        internal CMXWGrid grid;

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<HiddenField>("queryParams");
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = base.GetControl<CMToolButton>("btnQueryCond");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.lblYear = base.GetControl<Label>("lblYear");
            this.txtDType = base.GetControl<XWSelectorEdit>("txtDType");
            this.lblPeopleCount = base.GetControl<Label>("lblPeopleCount");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException unless the form's Action is a
            // GZDepartmentPayItemAction.
            GZDepartmentPayItemAction action = (GZDepartmentPayItemAction) base.Action;
            this.btnQueryCond.Click += new EventHandler(action.BtnQueryConditonClick);
            this.btnClose.Click += new EventHandler(action.BtnCloseClick);
            // txtDType has two handlers, one for SelectorInit and one for SelectorSelected, both
            // on the same action instance.
            this.txtDType.SelectorInit += new EventHandler<SelectorInitEventArgs>(action.DoDtypeSelectorInit);
            this.txtDType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoDtypeSelectorSelected);
            // The grid's only subscription is AfterDataBind, so its handler is tied to binding
            // having already happened.
            this.grid.AfterDataBind += new EventHandler(action.DoAfterGridBind);
        }
    }
}
