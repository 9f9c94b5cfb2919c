/*
 * Connects a class-tree list form's toolbar, two popup menus, tree, expand-all check box and grid
 * to the JtypeListAction that handles their events. InitializeAction looks up each named control
 * through GetControl, holding most in internal fields and two menu items in locals. It then casts
 * the form's Action to JtypeListAction and subscribes that action's methods to the control events.
 * Add, sub-class and copy operations come in pairs, each with a button handler and a menu-item
 * handler.
 */
namespace IndustryTradeClient.BasicInfo.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeClient.BasicInfo.Report;
    using System;
    using System.Diagnostics;

    public class JtypeListForm : Form
    {
        /// <summary>
        /// Filled only by InitializeAction from named lookups; they are null before it runs.
        /// </summary>
        internal CMToolButton btnClassed;
        internal CMToolButton btnClose;
        internal CMToolButton btnDelete;
        internal CMToolButton btnHelp;
        internal CMToolButton btnList;
        internal CMToolButton btnModify;
        internal CMToolPrintButton btnPrint;
        internal CMToolButton btnPrior;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnSubClass;
        internal CMCheckBox chkExpandAll;
        internal TreeView BaseInfoTree;
        internal CMXWGrid grid;
        internal CMGridOperationTools GridOperation;
        internal Label lblClassPath;
        internal PopupMenu meSaveBase;
        internal PopupMenu meSaveSubBase;
        internal CMReportAction printAction;

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
            this.btnPrior = base.GetControl<CMToolButton>("btnPrior");
            this.btnClassed = base.GetControl<CMToolButton>("btnClassed");
            this.meSaveBase = base.GetControl<PopupMenu>("meSaveBase");
            // The two menu items are kept in locals rather than fields, because only their Click
            // subscriptions are needed after this method.
            MenuItem menuItem1 = base.GetControl<MenuItem>("__menuItem1");
            this.btnModify = base.GetControl<CMToolButton>("btnModify");
            this.btnDelete = base.GetControl<CMToolButton>("btnDelete");
            this.btnSubClass = base.GetControl<CMToolButton>("btnSubClass");
            this.meSaveSubBase = base.GetControl<PopupMenu>("meSaveSubBase");
            MenuItem menuItem2 = base.GetControl<MenuItem>("__menuItem2");
            this.btnList = base.GetControl<CMToolButton>("btnList");
            this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.lblClassPath = base.GetControl<Label>("lblClassPath");
            this.GridOperation = base.GetControl<CMGridOperationTools>("GridOperation");
            this.BaseInfoTree = base.GetControl<TreeView>("BaseInfoTree");
            this.chkExpandAll = base.GetControl<CMCheckBox>("chkExpandAll");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // An explicit cast: if the form's Action is not a JtypeListAction this throws
            // InvalidCastException before any event is wired.
            JtypeListAction form = (JtypeListAction) base.Action;
            base.Loaded += new EventHandler(form.OnFormLoaded);
            // btnRefresh and the grid's refresh menu share BtnRefreshData, while the grid tools'
            // refresh goes to DoGridRefresh, so the refresh paths are not all the same.
            this.btnRefresh.Click += new EventHandler(form.BtnRefreshData);
            this.btnPrior.Click += new EventHandler(form.DoPrior);
            // btnClassed runs DoAdd and __menuItem1 runs DoCopyAdd, while btnSubClass runs
            // DoCategory and __menuItem2 runs DoCopyCategory.
            this.btnClassed.Click += new EventHandler(form.DoAdd);
            menuItem1.Click += new EventHandler(form.DoCopyAdd);
            this.btnModify.Click += new EventHandler(form.DoModify);
            this.btnDelete.Click += new EventHandler(form.DoDelete);
            this.btnSubClass.Click += new EventHandler(form.DoCategory);
            menuItem2.Click += new EventHandler(form.DoCopyCategory);
            this.btnList.Click += new EventHandler(form.DoListBase);
            this.btnHelp.Click += new EventHandler(form.HClick);
            this.btnClose.Click += new EventHandler(form.DoClose);
            this.GridOperation.GridFilterClick += new EventHandler(form.DoFilterClick);
            this.GridOperation.GridLocateClick += new EventHandler(form.DoLocateClick);
            this.GridOperation.GridRefreshClick += new EventHandler(form.DoGridRefresh);
            this.BaseInfoTree.TreeNodeClick += new EventHandler(form.OnTreeNodeClick);
            this.chkExpandAll.Click += new EventHandler(form.OnExpandAllClick);
            this.grid.RefreshMenuClick += new EventHandler(form.BtnRefreshData);
            // LayerChange and GetRowNo carry typed event args, so their handlers must accept
            // XWGridLayerChangeEventArgs and DataGridGetRowNoEventArgs.
            this.grid.LayerChange += new EventHandler<XWGridLayerChangeEventArgs>(form.DoOnLayerChange);
            this.grid.RowDoubleClick += new EventHandler(form.OnRowDblClick);
            this.grid.SelectionChanged += new EventHandler(form.OnGridSelectionChanged);
            this.grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(form.DoGetRowNo);
        }
    }
}
