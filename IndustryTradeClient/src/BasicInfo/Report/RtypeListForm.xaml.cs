/*
 * Wires a list form with a tree, a grid, grid operation tools and a toolbar to the handlers of its
 * RtypeListAction. InitializeAction runs in two steps: it first looks up each named control into a
 * field, and then subscribes action methods to toolbar clicks, two popup menu items, the tree, the
 * expand-all check box, the grid tools and the grid. Setting up the grid's popup menu comes last.
 * Some events share a handler, so changing that handler affects more than one control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BasicInfo.Report
{
	public class RtypeListForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// These internal fields are null until InitializeAction fills them. btnPrint and
        /// printAction are looked up but get no event handler in this method.
        /// </summary>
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
        internal Galbenia.Windows.Controls.Label lblClassPath;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
        internal Grasp.IndustryTrade.Controls.CMControls.CMCheckBox chkExpandAll;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
	    
        protected override void InitializeAction()
		{
            #region 添加事件
            parID = base.GetControl<Galbenia.Windows.Controls.HiddenField>("parID");
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnPrior = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPrior");
            btnClassed = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClassed");
            meSaveBase = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveBase");
            // The two menu items are held only in locals, found by the names __menuItem1 and
            // __menuItem2. The form keeps no field for them, so after this method only their Click
            // subscriptions tie them to the action.
            Galbenia.Windows.Controls.MenuItem meSaveBase_menuItem1 = base.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem1");
            btnModify = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            btnSubClass = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSubClass");
            meSaveSubBase = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveSubBase");
            Galbenia.Windows.Controls.MenuItem meSaveSubBase_menuItem2 = base.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem2");
            btnList = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnList");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lblClassPath = base.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
            GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            BaseInfoTree = base.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            chkExpandAll = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCheckBox>("chkExpandAll");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // All lookups above finish before this first subscription, so any handler,
            // OnFormLoaded included, finds every field set. If Action is not a RtypeListAction,
            // the cast gives null and this line throws.
            this.Loaded += new EventHandler((this.Action as RtypeListAction).OnFormLoaded);
            // The toolbar refresh button and the grid's refresh menu both call BtnRefreshData. The
            // grid operation tools' refresh goes to the separate DoGridRefresh, so the two refresh
            // paths can differ.
            btnRefresh.Click += new System.EventHandler((this.Action as RtypeListAction).BtnRefreshData);
            btnPrior.Click += new System.EventHandler((this.Action as RtypeListAction).DoPrior);
            // Adding is split across two controls: the button calls DoAdd and the menu item calls
            // DoCopyAdd. DoCategory and DoCopyCategory below are split between a button and a menu
            // item in the same way.
            btnClassed.Click += new System.EventHandler((this.Action as RtypeListAction).DoAdd);
            meSaveBase_menuItem1.Click += new System.EventHandler((this.Action as RtypeListAction).DoCopyAdd);
            btnModify.Click += new System.EventHandler((this.Action as RtypeListAction).DoModify);
            btnDelete.Click += new System.EventHandler((this.Action as RtypeListAction).DoDelete);
            btnSubClass.Click += new System.EventHandler((this.Action as RtypeListAction).DoCategory);
            meSaveSubBase_menuItem2.Click += new System.EventHandler((this.Action as RtypeListAction).DoCopyCategory);
            btnList.Click += new System.EventHandler((this.Action as RtypeListAction).DoListBase);
            btnHelp.Click += new System.EventHandler((this.Action as RtypeListAction).HClick);
            btnClose.Click += new System.EventHandler((this.Action as RtypeListAction).DoClose);
            // The grid operation tools raise their own filter, locate and refresh events, and each
            // one gets a separate handler.
            GridOperation.GridFilterClick += new System.EventHandler((this.Action as RtypeListAction).DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler((this.Action as RtypeListAction).DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler((this.Action as RtypeListAction).DoGridRefresh);
            BaseInfoTree.TreeNodeClick += new System.EventHandler((this.Action as RtypeListAction).OnTreeNodeClick);
            chkExpandAll.Click += new System.EventHandler((this.Action as RtypeListAction).OnExpandAllClick);
            grid.RefreshMenuClick += new System.EventHandler((this.Action as RtypeListAction).BtnRefreshData);
            // LayerChange and GetRowNo use the generic EventHandler, so their handlers must accept
            // XWGridLayerChangeEventArgs and DataGridGetRowNoEventArgs rather than plain
            // EventArgs.
            grid.LayerChange += new System.EventHandler<Galbenia.Windows.Controls.XWGridLayerChangeEventArgs>((this.Action as RtypeListAction).DoOnLayerChange);
            // A double-clicked row and a change of selection reach different handlers, so one
            // double click can raise both.
            grid.RowDoubleClick += new System.EventHandler((this.Action as RtypeListAction).OnRowDblClick);
            grid.SelectionChanged += new System.EventHandler((this.Action as RtypeListAction).OnGridSelectionChanged);
            grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>((this.Action as RtypeListAction).DoGetRowNo);
            // The popup menu named menu_grid is set up only after every control and handler is in
            // place. The type argument selects the action type that InitPopupMenu uses.
            this.InitPopupMenu<Carpa.Action.ContextMenuAsyncAction>("menu_grid");
            #endregion
		}
	}
}
