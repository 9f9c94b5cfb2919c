/*
 * Wires a task-bill report window to a GetTaskBillAction. InitializeAction first looks up each
 * named toolbar button, the query box, filter button, condition label and grid, then casts Action
 * and routes the control events to its methods. Query, refresh, edit, help, close and filter are
 * button clicks. The number box raises DoTextEnterPress on Enter, and a grid row double-click goes
 * to OnDoubleClick.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WorkTable.Report
{
    public class GetTaskBillForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        /// <summary>
        /// These three button fields are named like actions: QueryTaskBill, DoRefresh and
        /// EditTaskBill here are controls, not methods. The DoRefresh field is wired to the
        /// action's DoRefresh method.
        /// </summary>
        internal CMToolButton QueryTaskBill;
        internal CMToolButton DoRefresh;
        internal CMToolButton EditTaskBill;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal TextEdit NumberQuery;
        internal SpeedButton btnFilter;
        internal Label lblCondition;
        internal CMXWGrid grid;

        public GetTaskBillForm()
        {
        }

        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            QueryTaskBill = GetControl<CMToolButton>("QueryTaskBill");
            DoRefresh = GetControl<CMToolButton>("DoRefresh");
            EditTaskBill = GetControl<CMToolButton>("EditTaskBill");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            NumberQuery = GetControl<TextEdit>("NumberQuery");
            btnFilter = GetControl<SpeedButton>("btnFilter");
            lblCondition = GetControl<Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");

            // The cast throws InvalidCastException if Action is another type. Unlike the other
            // report form, no Loading or Loaded handler is attached here.
            GetTaskBillAction action = (GetTaskBillAction)Action;
            QueryTaskBill.Click += action.BtnQueryConditonClick;
            DoRefresh.Click += action.DoRefresh;
            EditTaskBill.Click += action.DoEditTaskBill;
            btnHelp.Click += action.HClick;
            btnClose.Click += action.BtnCloseClick;
            NumberQuery.EnterPress += action.DoTextEnterPress;
            btnFilter.Click += action.DoFilterClick;
            grid.RowDoubleClick += action.OnDoubleClick;
        }
    }
}
