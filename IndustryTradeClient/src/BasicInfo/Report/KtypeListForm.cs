/*
 * Wires the category list window to a KtypeListAction: InitializeAction fetches each named
 * control, stores most of them in internal fields, and attaches action methods to the toolbar, the
 * two menu items, the tree, the expand-all check box and the grid. The grid gets the most
 * subscriptions, covering layer changes, selection, double-clicks, its own refresh menu and row
 * numbering through DoGetRowNo. parID is a hidden field that is fetched here but given no handler.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BasicInfo.Report
{
    /// <summary>
    /// 基础信息-报表-类别基础资料表
    /// </summary>
    public class KtypeListForm : Form
    {
       
        /// <summary>
        /// Null until InitializeAction runs. Internal, so other types in the assembly can reach
        /// these controls directly.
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
        /// Looking controls up by string name ties these lines to the control names in the layout.
        /// Each call subscribes every handler again, so running it twice would double every
        /// handler.
        /// </summary>
        protected override void InitializeAction()
        {
            parID = this.GetControl<HiddenField>("parID");
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            btnPrior = this.GetControl<CMToolButton>("btnPrior");
            btnClassed = this.GetControl<CMToolButton>("btnClassed");
            meSaveBase = this.GetControl<PopupMenu>("meSaveBase");
            // __menuItem1 and __menuItem2 are kept only as locals and need no field, because they
            // are used here just to attach their Click handlers.
            MenuItem __menuItem1 = this.GetControl<MenuItem>("__menuItem1");
            btnModify = this.GetControl<CMToolButton>("btnModify");
            btnDelete = this.GetControl<CMToolButton>("btnDelete");
            btnSubClass = this.GetControl<CMToolButton>("btnSubClass");
            meSaveSubBase = this.GetControl<PopupMenu>("meSaveSubBase");
            MenuItem __menuItem2 = this.GetControl<MenuItem>("__menuItem2");
            btnList = this.GetControl<CMToolButton>("btnList");
            btnHelp = this.GetControl<CMToolButton>("btnHelp");
            btnClose = this.GetControl<CMToolButton>("btnClose");
            lblClassPath = this.GetControl<Label>("lblClassPath");
            GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
            chkExpandAll = this.GetControl<CMCheckBox>("chkExpandAll");
            grid = this.GetControl<CMXWGrid>("grid");


            // The cast throws InvalidCastException unless Action is a KtypeListAction. It runs
            // before any subscription, so a wrong type leaves no handler attached.
            KtypeListAction ktypeListAction = (KtypeListAction)this.Action;
            this.Loaded += new System.EventHandler(ktypeListAction.OnFormLoaded);
            // The toolbar refresh button and the grid's refresh menu entry both call
            // BtnRefreshData, so the two refresh paths behave the same.
            this.btnRefresh.Click += new EventHandler(ktypeListAction.BtnRefreshData);
            this.btnPrior.Click += new System.EventHandler(ktypeListAction.DoPrior);
            // The Click handlers come in pairs: DoAdd for btnClassed with DoCopyAdd for
            // __menuItem1, and DoCategory for btnSubClass with DoCopyCategory for __menuItem2.
            this.btnClassed.Click += new System.EventHandler(ktypeListAction.DoAdd);
            __menuItem1.Click += new System.EventHandler(ktypeListAction.DoCopyAdd);
            this.btnModify.Click += new System.EventHandler(ktypeListAction.DoModify);
            this.btnDelete.Click += new System.EventHandler(ktypeListAction.DoDelete);
            this.btnSubClass.Click += new System.EventHandler(ktypeListAction.DoCategory);
            __menuItem2.Click += new System.EventHandler(ktypeListAction.DoCopyCategory);
            this.btnList.Click += new System.EventHandler(ktypeListAction.DoListBase);
            this.btnHelp.Click += new System.EventHandler(ktypeListAction.HClick);
            this.btnClose.Click += new System.EventHandler(ktypeListAction.DoClose);
            this.GridOperation.GridFilterClick += new System.EventHandler(ktypeListAction.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(ktypeListAction.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(ktypeListAction.DoGridRefresh);
            // The tree is wired through TreeNodeClick here, whereas the price list form uses
            // SelectionChanged, so node clicks rather than selection changes reach the action.
            this.BaseInfoTree.TreeNodeClick += new System.EventHandler(ktypeListAction.OnTreeNodeClick);
            this.chkExpandAll.Click += new System.EventHandler(ktypeListAction.OnExpandAllClick);
            this.grid.RefreshMenuClick += new EventHandler(ktypeListAction.BtnRefreshData);
            // LayerChange and GetRowNo carry their own argument types, so these handlers receive
            // the grid's layer and row-number details instead of plain EventArgs.
            this.grid.LayerChange += new EventHandler<XWGridLayerChangeEventArgs>(ktypeListAction.DoOnLayerChange);
            this.grid.RowDoubleClick += new System.EventHandler(ktypeListAction.OnRowDblClick);
            this.grid.SelectionChanged += new System.EventHandler(ktypeListAction.OnGridSelectionChanged);
            this.grid.GetRowNo += new System.EventHandler<DataGridGetRowNoEventArgs>(ktypeListAction.DoGetRowNo);
        }
    }
}
