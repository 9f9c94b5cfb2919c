/*
 * Looks up this list window's hidden parID field, toolbar buttons, two popup menu items, tree,
 * expand-all check box and grid by name. It then attaches their events to the form's Action, cast
 * to DtypeListAction. The class keeps only control references; every response to user input is in
 * that action object. Unlike CtypeListForm, it has no filter text box or search button, and it
 * sends help clicks to DClick. Lookups precede subscriptions because each subscription
 * dereferences a field filled just before.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BasicInfo.Report
{
    /// <summary>
    /// Derives from Form, which supplies the Action handler object and the GetControl name lookup;
    /// InitializeAction is the override where both are used.
    /// </summary>
    public class DtypeListForm : Form
    {
        #region stroyboard 自动生成的变量

        internal Galbenia.Windows.Controls.HiddenField parID;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPrior;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClassed;
        internal Galbenia.Windows.Controls.PopupMenu meSaveBase;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSubClass;
        internal Galbenia.Windows.Controls.PopupMenu meSaveSubBase;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnList;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Label lblClassPath;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal TreeView BaseInfoTree;
        internal Grasp.IndustryTrade.Controls.CMControls.CMCheckBox chkExpandAll;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        /// <summary>
        /// Marks the method as non-user code, so a debugger with Just My Code enabled steps over
        /// it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Fields stay null until these assignments run, so anything reading them before
            // InitializeAction sees null.
            this.parID = this.GetControl<Galbenia.Windows.Controls.HiddenField>("parID");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnPrior = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPrior");
            this.btnClassed = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClassed");
            this.meSaveBase = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveBase");
            // Menu items are fetched into locals by their generated names and are used only to
            // attach DoCopyAdd and, further down, DoCopyCategory. They are not kept on the form.
            Galbenia.Windows.Controls.MenuItem menu1=this.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem1");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSubClass = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSubClass");
            this.meSaveSubBase = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveSubBase");
            Galbenia.Windows.Controls.MenuItem menu2 = this.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem2");
            this.btnList = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnList");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblClassPath = this.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.BaseInfoTree = this.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            this.chkExpandAll = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCheckBox>("chkExpandAll");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Explicit cast of Action. It throws InvalidCastException if Action is another type,
            // before any handler below is attached.
            DtypeListAction eventListener = ((DtypeListAction)(this.Action));
            this.Loaded += new System.EventHandler(eventListener.OnFormLoaded);
            // BtnRefreshData is also attached to the grid's RefreshMenuClick, so the toolbar
            // button and the grid's refresh menu run the same handler.
            this.btnRefresh.Click += new System.EventHandler(eventListener.BtnRefreshData);
            this.btnPrior.Click += new System.EventHandler(eventListener.DoPrior);
            // btnClassed maps to DoAdd and btnSubClass to DoCategory. These lines alone set that
            // pairing.
            this.btnClassed.Click += new System.EventHandler(eventListener.DoAdd);
            menu1.Click += new System.EventHandler(eventListener.DoCopyAdd);
            this.btnModify.Click += new System.EventHandler(eventListener.DoModify);
            this.btnDelete.Click += new System.EventHandler(eventListener.DoDelete);
            this.btnSubClass.Click += new System.EventHandler(eventListener.DoCategory);
            menu2.Click += new System.EventHandler(eventListener.DoCopyCategory);
            this.btnList.Click += new System.EventHandler(eventListener.DoListBase);
            // Help goes to DClick here, whereas CtypeListForm sends it to HClick.
            this.btnHelp.Click += new System.EventHandler(eventListener.DClick);
            this.btnClose.Click += new System.EventHandler(eventListener.DoClose);
            // Filter, locate and grid refresh from the operation bar each have their own handler,
            // separate from BtnRefreshData.
            this.GridOperation.GridFilterClick += new System.EventHandler(eventListener.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(eventListener.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(eventListener.DoGridRefresh);
            this.BaseInfoTree.TreeNodeClick += new System.EventHandler(eventListener.OnTreeNodeClick);
            this.chkExpandAll.Click += new System.EventHandler(eventListener.OnExpandAllClick);
            this.grid.RefreshMenuClick += new System.EventHandler(eventListener.BtnRefreshData);
            // LayerChange and GetRowNo deliver typed argument classes to DoOnLayerChange and
            // DoGetRowNo. The other grid events carry plain EventArgs by signature.
            this.grid.LayerChange += new System.EventHandler<Galbenia.Windows.Controls.XWGridLayerChangeEventArgs>(eventListener.DoOnLayerChange);
            this.grid.RowDoubleClick += new System.EventHandler(eventListener.OnRowDblClick);
            this.grid.SelectionChanged += new System.EventHandler(eventListener.OnGridSelectionChanged);
            this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(eventListener.DoGetRowNo);
        }
        #endregion 自动生成的变量
    }
}
