/*
 * Binds a query-and-edit list form. InitializeAction looks up each control by name and casts the
 * form's Action to ScheduleManageAction. It then attaches the action's handlers to the load event,
 * three query buttons, the grid's binding and double-click events, and the add, delete, modify,
 * help and close buttons. The labels, date panel, hidden query field and print controls are looked
 * up but receive no handlers here.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Memorandum
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using ClientCommonLibrary;
    
    public class ScheduleManageForm : Form
    {
        internal HiddenField queryParams;
        internal CMDatePanel datePanel;
        internal Galbenia.Windows.Controls.Label lbl1;
        internal Galbenia.Windows.Controls.Button btnQuery1;
        internal Galbenia.Windows.Controls.Label lbl2;
        internal Galbenia.Windows.Controls.Button btnQuery2;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid grid;
        internal XWPrintButton btnPrint;
        internal CMReportAction printAction;
        internal Galbenia.Windows.Controls.Button btnQuery;
        internal Galbenia.Windows.Controls.Button btnAdd;
        internal Galbenia.Windows.Controls.Button btnDelete;
        internal Galbenia.Windows.Controls.Button btnModify;
        internal Galbenia.Windows.Controls.Button btnHelp;
        internal Galbenia.Windows.Controls.Button btnClose;

        /// <summary>
        /// The constructor does no work; the control fields are filled in InitializeAction.
        /// </summary>
        public ScheduleManageForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // The string names and type arguments must match the controls in the form's layout.
            queryParams = GetControl<HiddenField>("queryParams");
            datePanel = GetControl<CMDatePanel>("datePanel");
            lbl1 = GetControl<Galbenia.Windows.Controls.Label>("lbl1");
            btnQuery1 = GetControl<Galbenia.Windows.Controls.Button>("btnQuery1");
            lbl2 = GetControl<Galbenia.Windows.Controls.Label>("lbl2");
            btnQuery2 = GetControl<Galbenia.Windows.Controls.Button>("btnQuery2");
            lblCondition = GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");
            btnPrint = GetControl<XWPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQuery = GetControl<Galbenia.Windows.Controls.Button>("btnQuery");
            btnAdd = GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            btnDelete = GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            btnModify = GetControl<Galbenia.Windows.Controls.Button>("btnModify");
            btnHelp = GetControl<Galbenia.Windows.Controls.Button>("btnHelp");
            btnClose = GetControl<Galbenia.Windows.Controls.Button>("btnClose");

            // The cast requires the form's Action to be a ScheduleManageAction; any other type
            // throws InvalidCastException.
            ScheduleManageAction action = (ScheduleManageAction)this.Action;
            this.Loaded += action.DoLoaded;
            // btnQuery1 and btnQuery2 each have their own handler, and btnQuery goes to a third,
            // BtnQueryConditonClick, so the three buttons are not interchangeable.
            btnQuery1.Click += action.BtnQueryClick1;
            btnQuery2.Click += action.BtnQueryClick2;
            grid.AfterDataBind += action.AfterBind;
            // Double-clicking a grid row goes to DblClick, a handler separate from btnModify's
            // BtnModifyClick.
            grid.RowDoubleClick += action.DblClick;
            btnQuery.Click += action.BtnQueryConditonClick;
            btnAdd.Click += action.BtnAddClick;
            btnDelete.Click += action.BtnDeleteClick;
            btnModify.Click += action.BtnModifyClick;
            btnHelp.Click += action.HOnClick;
            // action.btnClose is a member of the action, not the form's btnClose field of the same
            // name.
            btnClose.Click += action.btnClose;
        }
    }
}
