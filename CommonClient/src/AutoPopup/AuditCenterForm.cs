/*
 * Binds a screen whose layout is loaded elsewhere to its action object. InitializeAction fetches
 * each named control from the loaded layout into an internal field. It then subscribes the
 * action's handlers to the form, the toolbar buttons, the tree, the grid and the grid's
 * multi-select column. The form has no logic of its own: the action reads these fields and
 * receives the user events wired here. A control renamed in the layout must also be renamed in its
 * lookup string. The wiring can only follow the lookups, because each subscription dereferences a
 * field filled just above.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;

namespace CommonClient.AutoPopup
{
    public class AuditCenterForm : Form
    {
        public AuditCenterForm()
        {
        }

        /// <summary>
        /// Controls are found by name, so each string passed to GetControl must match a control
        /// name in the loaded layout.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnAudit = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAudit");
            this.btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnView");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.ckbAuto = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbAuto");
            this.hbCon = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbCon");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.tvList = this.GetControl<Galbenia.Windows.Controls.TreeView>("tvList");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The multi-select column is held only in a local variable, because nothing else here
            // uses it once its Change event is wired below.
            Galbenia.Windows.Controls.MultiSelectColumn multiSelectColumn = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍grid卍multiSelectColumn1");
            this.DetailGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("DetailGrid");
            // The cast ties this form to AuditCenterAction. If Action is any other type, the cast
            // throws InvalidCastException before any handler is attached.
            AuditCenterAction Action = (AuditCenterAction)this.Action;
            this.Loaded += new System.EventHandler(Action.DoFormLoaded);
            this.btnQueryCond.Click += new System.EventHandler(Action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(Action.btnRefreshClick);
            this.btnAudit.Click += new System.EventHandler(Action.btnAuditClick);
            this.btnView.Click += new System.EventHandler(Action.btnViewClick);
            this.btnHelp.Click += new System.EventHandler(Action.HClick);
            this.btnClose.Click += new System.EventHandler(Action.BtnCloseClick);
            this.ckbAuto.Change += new System.EventHandler(Action.DoAutoChange);
            this.GridOperation.GridFilterClick += new System.EventHandler(Action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(Action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(Action.DoGridRefresh);
            this.tvList.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(Action.OnUserTreeNodeRendering);
            this.tvList.SelectionChanged += new System.EventHandler(Action.OnTvLeftChanged);
            // The grid's own refresh menu and a row double-click reuse the toolbar's refresh and
            // view handlers, so each pair of paths runs the same code.
            this.grid.RefreshMenuClick += new System.EventHandler(Action.btnRefreshClick);
            this.grid.RowDoubleClick += new System.EventHandler(Action.btnViewClick);
            this.grid.SelectionChanged += new System.EventHandler(Action.OnGridSelectionChanged);
            multiSelectColumn.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action.DoSelectChange);
        }

        /// <summary>
        /// Controls with no handler wired above are still stored as internal fields so the action
        /// can read and fill them. These are the hidden query parameters, the print button and
        /// report action, the condition block and label, and the detail grid.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAudit;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.CheckBox ckbAuto;
        internal Galbenia.Windows.Controls.HBlock hbCon;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Galbenia.Windows.Controls.TreeView tvList;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid DetailGrid;
    }
}
