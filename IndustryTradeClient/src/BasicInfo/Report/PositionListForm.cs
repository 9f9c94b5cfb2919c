/*
 * Connects a tree-and-grid list form to a PositionListAction. InitializeAction fetches every
 * control by name, including two popup menus and two menu items that are kept only as locals. It
 * then casts the form's Action and subscribes action methods to the toolbar, the menu items, the
 * grid toolbar, the tree, the expand checkbox and the grid. The subscriptions read the fields
 * filled earlier, so the lookups must come first.
 */
namespace IndustryTradeClient.BasicInfo.Report
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class PositionListForm : Form
    {
        /// <summary>
        /// parID is a hidden field fetched with the visible controls; no handler is attached to it
        /// here.
        /// </summary>
        internal HiddenField parID;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPrior;
        internal CMToolButton btnClassed;
        internal PopupMenu meSaveBase;
        internal CMToolButton btnModify;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSubClass;
        internal PopupMenu meSaveSubBase;
        internal CMToolButton btnList;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblClassPath;
        internal CMGridOperationTools GridOperation;
        internal TreeView BaseInfoTree;
        internal CMCheckBox chkExpandAll;
        internal CMXWGrid grid;

        /// <summary>
        /// Initializes the action.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.parID = this.GetControl<HiddenField>("parID");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnPrior = this.GetControl<CMToolButton>("btnPrior");
            this.btnClassed = this.GetControl<CMToolButton>("btnClassed");
            this.meSaveBase = this.GetControl<PopupMenu>("meSaveBase");
            // __menuItem1 and __menuItem2 are held only in locals, so after this method no field
            // refers to them and only their click handlers remain.
            MenuItem menuItem = this.GetControl<MenuItem>("__menuItem1");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnSubClass = this.GetControl<CMToolButton>("btnSubClass");
            this.meSaveSubBase = this.GetControl<PopupMenu>("meSaveSubBase");
            MenuItem menuItem1 = this.GetControl<MenuItem>("__menuItem2");
            this.btnList = this.GetControl<CMToolButton>("btnList");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblClassPath = this.GetControl<Label>("lblClassPath");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
            this.chkExpandAll = this.GetControl<CMCheckBox>("chkExpandAll");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException if Action is another type, so the form must
            // already be paired with a PositionListAction.
            PositionListAction action = ((PositionListAction)(this.Action));
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            // btnRefresh and the grid's RefreshMenuClick both call BtnRefreshData, so a change to
            // that handler affects both the toolbar and the grid menu.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.btnPrior.Click += new System.EventHandler(action.DoPrior);
            // btnClassed adds through DoAdd and __menuItem1 adds through DoCopyAdd; btnSubClass
            // and __menuItem2 follow the same pattern with DoCategory and DoCopyCategory.
            this.btnClassed.Click += new System.EventHandler(action.DoAdd);
            menuItem.Click += new System.EventHandler(action.DoCopyAdd);
            this.btnModify.Click += new System.EventHandler(action.DoModify);
            this.btnDelete.Click += new System.EventHandler(action.DoDelete);
            this.btnSubClass.Click += new System.EventHandler(action.DoCategory);
            menuItem1.Click += new System.EventHandler(action.DoCopyCategory);
            this.btnList.Click += new System.EventHandler(action.DoListBase);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoClose);
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            // The tree is handled through TreeNodeClick, so OnTreeNodeClick runs when a node is
            // clicked rather than on every selection change.
            this.BaseInfoTree.TreeNodeClick += new System.EventHandler(action.OnTreeNodeClick);
            this.chkExpandAll.Click += new System.EventHandler(action.OnExpandAllClick);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshData);
            // LayerChange passes XWGridLayerChangeEventArgs to DoOnLayerChange, so the action
            // receives the layer-change details with the event.
            this.grid.LayerChange += new System.EventHandler<XWGridLayerChangeEventArgs>(action.DoOnLayerChange);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
            this.grid.SelectionChanged += new System.EventHandler(action.OnGridSelectionChanged);
            // GetRowNo passes DataGridGetRowNoEventArgs to DoGetRowNo; together with LayerChange,
            // it is one of the two typed grid events on this form.
            this.grid.GetRowNo += new System.EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
        }

        public PositionListForm()
        {
        }
    }
}
