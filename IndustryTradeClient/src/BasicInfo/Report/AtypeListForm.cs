/*
 * Connects a list form with tabs and a grid to an AtypeListAction. InitializeAction fetches each
 * control by name into a typed field, casts the form's Action to AtypeListAction, and then
 * subscribes action methods to the toolbar buttons, the tab list and the grid. The controls must
 * be fetched before any handler is attached, because each subscription reads one of those fields.
 * No Loaded or Loading handler is attached here, unlike several other forms in this document.
 */
namespace IndustryTradeClient.BasicInfo.Report
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class AtypeListForm : Form
    {
        /// <summary>
        /// usercode, the title and path labels, lblATypeLen and the print controls are fetched but
        /// get no handler here.
        /// </summary>
        internal HiddenField usercode;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnNew;
        internal CMToolButton btnEdit;
        internal CMToolButton btnDel;
        internal CMToolButton btnNewClass;
        internal CMToolButton btnSearch;
        internal CMToolButton btnSetAType;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lblTitle;
        internal Label lblATypeLen;
        internal Label lblPath;
        internal TabList pgMain;
        internal CMXWGrid grid;

        /// <summary>
        /// Initializes the action.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.usercode = this.GetControl<HiddenField>("usercode");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnNew = this.GetControl<CMToolButton>("btnNew");
            this.btnEdit = this.GetControl<CMToolButton>("btnEdit");
            this.btnDel = this.GetControl<CMToolButton>("btnDel");
            this.btnNewClass = this.GetControl<CMToolButton>("btnNewClass");
            this.btnSearch = this.GetControl<CMToolButton>("btnSearch");
            this.btnSetAType = this.GetControl<CMToolButton>("btnSetAType");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblTitle = this.GetControl<CMTitleLable>("lblTitle");
            this.lblATypeLen = this.GetControl<Label>("lblATypeLen");
            this.lblPath = this.GetControl<Label>("lblPath");
            this.pgMain = this.GetControl<TabList>("pgMain");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException if Action is another type, so the form must be
            // paired with an AtypeListAction before this method runs.
            AtypeListAction action = ((AtypeListAction)(this.Action));
            this.btnNew.Click += new System.EventHandler(action.DoAdd);
            this.btnEdit.Click += new System.EventHandler(action.DoEdit);
            this.btnDel.Click += new System.EventHandler(action.DoDelete);
            this.btnNewClass.Click += new System.EventHandler(action.DoNewClass);
            this.btnSearch.Click += new System.EventHandler(action.DoSearch);
            this.btnSetAType.Click += new System.EventHandler(action.DoSetAtypeClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoClose);
            // Selecting another tab in pgMain raises its Change event, which DoPageSelected
            // handles.
            this.pgMain.Change += new System.EventHandler(action.DoPageSelected);
            // RowRendering is the only typed grid event here; OnRowRender receives
            // DataGridRowRenderingEventArgs for each row as it is rendered.
            this.grid.RowRendering += new System.EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRender);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
            // A change of grid selection goes to DoSelectionChange, separate from the row
            // double-click handler on the line above.
            this.grid.SelectionChanged += new System.EventHandler(action.DoSelectionChange);
        }

        public AtypeListForm()
        {
        }
    }
}
