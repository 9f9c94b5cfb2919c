/*
 * Connects a list form with a tree and a grid to WPtypeListAction. The override looks up each
 * named toolbar button, popup menu, label, tree, checkbox and grid, and stores most of them in
 * internal fields. It then subscribes action methods to their events. Clicks, tree events and grid
 * events flow into the action, while the form keeps only the references. All lookups come before
 * any subscription, because each handler is attached through a reference that must already be
 * filled in.
 */
namespace IndustryTradeClient.BasicInfo.Report
{
    #region Using Directives

    using System;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;

    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;

    using IndustryTradeClient;

    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using Galbenia.Windows.Controls.Primitives;
    #endregion

    public class WPtypeListForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// These fields are filled only by the name lookups in InitializeAction, so they hold null
        /// until that method has run.
        /// </summary>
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
        internal Galbenia.Windows.Controls.Label lblClassPath;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
        internal Grasp.IndustryTrade.Controls.CMControls.CMCheckBox chkExpandAll;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        #region Initialization

        /// <summary>
        /// 初始化动作对象。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnPrior = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPrior");
            this.btnClassed = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClassed");
            this.meSaveBase = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveBase");
            // The first menu item is held only in a local, named "__menuItem1" in the control set.
            // The form keeps no field for it, and the reference is needed only to attach its Click
            // handler further down.
            Galbenia.Windows.Controls.MenuItem menuItem1 = this.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem1");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSubClass = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSubClass");
            this.meSaveSubBase = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveSubBase");
            Galbenia.Windows.Controls.MenuItem menuItem2 = this.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem2");
            this.btnList = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnList");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblClassPath = this.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.BaseInfoTree = this.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            this.chkExpandAll = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCheckBox>("chkExpandAll");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The direct cast requires the form's Action to be a WPtypeListAction. Any other type
            // makes the cast throw InvalidCastException before a single handler is attached.
            WPtypeListAction action = ((WPtypeListAction)(this.Action));
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            // BtnRefreshData serves both this toolbar Refresh button and the grid's
            // RefreshMenuClick further down, so both paths run the same refresh method.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.btnPrior.Click += new System.EventHandler(action.DoPrior);
            // btnClassed goes to DoAdd and the first menu item to DoCopyAdd. The same pairing
            // repeats with btnSubClass going to DoCategory and the second menu item going to
            // DoCopyCategory.
            this.btnClassed.Click += new System.EventHandler(action.DoAdd);
            menuItem1.Click += new System.EventHandler(action.DoCopyAdd);
            this.btnModify.Click += new System.EventHandler(action.DoModify);
            this.btnDelete.Click += new System.EventHandler(action.DoDelete);
            this.btnSubClass.Click += new System.EventHandler(action.DoCategory);
            menuItem2.Click += new System.EventHandler(action.DoCopyCategory);
            this.btnList.Click += new System.EventHandler(action.DoListBase);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoClose);
            // The grid tools raise their own filter, locate and refresh events. DoGridRefresh is a
            // different method from BtnRefreshData, so a refresh from the grid tools does not run
            // the toolbar's refresh handler.
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            // Tree node clicks and the expand-all checkbox each get their own action handler. The
            // tree's state is therefore reacted to entirely inside the action.
            this.BaseInfoTree.TreeNodeClick += new System.EventHandler(action.OnTreeNodeClick);
            this.chkExpandAll.Click += new System.EventHandler(action.OnExpandAllClick);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshData);
            // LayerChange and GetRowNo carry their own event-args types,
            // XWGridLayerChangeEventArgs and DataGridGetRowNoEventArgs. Their handlers must
            // therefore match the generic EventHandler signature, while every other grid event
            // here uses plain EventArgs.
            this.grid.LayerChange += new System.EventHandler<Galbenia.Windows.Controls.XWGridLayerChangeEventArgs>(action.DoOnLayerChange);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
            this.grid.SelectionChanged += new System.EventHandler(action.OnGridSelectionChanged);
            this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(action.DoGetRowNo);
        }
        #endregion
    }
}
