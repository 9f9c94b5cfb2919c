/*
 * Connects the custom list window's toolbar buttons, two popup-menu items, tree, expand-all check
 * box, grid tools and grid to a CustomListAction. InitializeAction resolves each control by name
 * from the base form, casts base.Action, and only then subscribes the action's methods. Each field
 * must therefore be filled before the handler for it is attached. The refresh toolbar button and
 * the grid's refresh menu both lead to BtnRefreshData. Tree clicks, layer changes, row
 * double-clicks and selection changes are all forwarded to the action.
 */
namespace IndustryTradeClient.BasicInfo.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;

    public class CustomListForm : Form
    {
        /// <summary>
        /// These fields are null until InitializeAction runs and fills them.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClassed;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnEditCaption;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnList;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPrior;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSubClass;
        internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
        internal Galbenia.Windows.Controls.Label lblClassPath;
        /// <summary>
        /// The two popup menus themselves get no handler here; their clicks are handled on the two
        /// menu items that InitializeAction fetches.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu meSaveBase;
        internal Galbenia.Windows.Controls.PopupMenu meSaveSubBase;
        internal CMCheckBox chkExpandAll;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        internal CMReportAction printAction;

        /// <summary>
        /// Fetches all controls before casting base.Action. An action of another type makes the
        /// cast throw InvalidCastException before any handler is attached.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnPrior = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPrior");
            this.btnClassed = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClassed");
            this.meSaveBase = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveBase");
            // The menu items are kept only in locals and wired to DoCopyAdd and DoCopyCategory, so
            // they cannot be reached through fields later.
            Galbenia.Windows.Controls.MenuItem item = base.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem1");
            this.btnModify = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnEditCaption = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnEditCaption");
            this.btnSubClass = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSubClass");
            this.meSaveSubBase = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveSubBase");
            Galbenia.Windows.Controls.MenuItem item2 = base.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem2");
            this.btnList = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnList");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblClassPath = base.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
            this.GridOperation = base.GetControl<CMGridOperationTools>("GridOperation");
            this.BaseInfoTree = base.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            this.chkExpandAll = base.GetControl<CMCheckBox>("chkExpandAll");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // Every subscription below depends on this cast succeeding.
            CustomListAction action = (CustomListAction) base.Action;
            base.Loaded += new EventHandler(action.OnFormLoaded);
            // BtnRefreshData is also the target of grid.RefreshMenuClick further down, so both
            // entry points run the same refresh.
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshData);
            this.btnPrior.Click += new EventHandler(action.DoPrior);
            // The button names do not match their handlers: btnClassed runs DoAdd and btnSubClass
            // runs DoCategory. Follow the handler, not the button name.
            this.btnClassed.Click += new EventHandler(action.DoAdd);
            item.Click += new EventHandler(action.DoCopyAdd);
            this.btnModify.Click += new EventHandler(action.DoModify);
            this.btnDelete.Click += new EventHandler(action.DoDelete);
            this.btnEditCaption.Click += new EventHandler(action.DoEditCaption);
            this.btnSubClass.Click += new EventHandler(action.DoCategory);
            item2.Click += new EventHandler(action.DoCopyCategory);
            this.btnList.Click += new EventHandler(action.DoListBase);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.DoClose);
            // The grid operation tools raise filter, locate and refresh as separate events. The
            // refresh here goes to DoGridRefresh, not to BtnRefreshData.
            this.GridOperation.GridFilterClick += new EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new EventHandler(action.DoGridRefresh);
            this.BaseInfoTree.TreeNodeClick += new EventHandler(action.OnTreeNodeClick);
            this.chkExpandAll.Click += new EventHandler(action.OnExpandAllClick);
            this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshData);
            // Layer changes carry XWGridLayerChangeEventArgs to DoOnLayerChange. Row double-clicks
            // and selection changes go to their own handlers.
            this.grid.LayerChange += new EventHandler<XWGridLayerChangeEventArgs>(action.DoOnLayerChange);
            this.grid.RowDoubleClick += new EventHandler(action.OnRowDblClick);
            this.grid.SelectionChanged += new EventHandler(action.OnGridSelectionChanged);
            this.grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
        }
    }
}
