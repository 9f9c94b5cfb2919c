/*
 * Connects a form built from a tree, a grid and a toolbar to TItypeListAction. InitializeAction
 * fetches nineteen controls into fields and two menu items into locals, then subscribes action
 * handlers to their events. Control comes in from the form's Loaded event, the toolbar buttons,
 * the two menu items, the grid-operation toolbar, the tree, the expand-all check box and the grid,
 * and every one of these events goes to a handler on the same action object. All lookups finish
 * before any subscription, because each += reads a field or local that must already hold its
 * control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using Galbenia.Windows.Controls;
using IndustryTradeClient.BasicInfo.BusinessManage;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BasicInfo.Report
{
    /// <summary>
    /// 类型公共窗体控件
    /// </summary>
    public class TItypeListForm : Form
    {
        /// <summary>
        /// parID, btnPrint, printAction, meSaveBase, meSaveSubBase and lblClassPath are looked up
        /// and stored, but nothing in InitializeAction subscribes to them.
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
        internal Galbenia.Windows.Controls.Label lblClassPath;
        internal CMGridOperationTools GridOperation;
        internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
        internal CMCheckBox chkExpandAll;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.parID = this.GetControl<HiddenField>("parID");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnPrior = this.GetControl<CMToolButton>("btnPrior");
            this.btnClassed = this.GetControl<CMToolButton>("btnClassed");
            this.meSaveBase = this.GetControl<PopupMenu>("meSaveBase");
            // menuItem1 and menuItem2 are kept only in locals; their Click events go to DoCopyAdd
            // and DoCopyCategory.
            Galbenia.Windows.Controls.MenuItem menuItem1 = this.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem1");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnSubClass = this.GetControl<CMToolButton>("btnSubClass");
            this.meSaveSubBase = this.GetControl<PopupMenu>("meSaveSubBase");
            Galbenia.Windows.Controls.MenuItem menuItem2 = this.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem2");
            this.btnList = this.GetControl<CMToolButton>("btnList");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblClassPath = this.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.BaseInfoTree = this.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            this.chkExpandAll = this.GetControl<CMCheckBox>("chkExpandAll");
            this.grid = this.GetControl<CMXWGrid>("grid");
            IndustryTradeClient.BasicInfo.Report.TItypeListAction action = (IndustryTradeClient.BasicInfo.Report.TItypeListAction)this.Action;
            // Subscribing to the form's own Loaded event sends load handling to OnFormLoaded.
            this.Loaded += action.OnFormLoaded;
            // BtnRefreshData handles two events, this toolbar button and the grid's
            // RefreshMenuClick further down, so both routes run the same refresh handler.
            this.btnRefresh.Click += action.BtnRefreshData;
            this.btnPrior.Click += action.DoPrior;
            this.btnClassed.Click += action.DoAdd;
            menuItem1.Click += action.DoCopyAdd;
            this.btnModify.Click += action.DoModify;
            this.btnDelete.Click += action.DoDelete;
            this.btnSubClass.Click += action.DoCategory;
            menuItem2.Click += action.DoCopyCategory;
            this.btnList.Click += action.DoListBase;
            this.btnHelp.Click += action.HClick;
            this.btnClose.Click += action.DoClose;
            // The grid-operation toolbar raises its own filter, locate and refresh events, and
            // each has a separate handler. Its refresh goes to DoGridRefresh, not to
            // BtnRefreshData.
            this.GridOperation.GridFilterClick += action.DoFilterClick;
            this.GridOperation.GridLocateClick += action.DoLocateClick;
            this.GridOperation.GridRefreshClick += action.DoGridRefresh;
            this.BaseInfoTree.TreeNodeClick += action.OnTreeNodeClick;
            this.chkExpandAll.Click += action.OnExpandAllClick;
            this.grid.RefreshMenuClick += action.BtnRefreshData;
            // RowDoubleClick, SelectionChanged, GetRowNo and LayerChange are grid events, and each
            // is wired to its own handler on the action.
            this.grid.RowDoubleClick += action.OnRowDblClick;
            this.grid.SelectionChanged += action.OnGridSelectionChanged;
            this.grid.GetRowNo += action.DoGetRowNo;
            this.grid.LayerChange += action.DoOnLayerChange;
        }
    }
}
