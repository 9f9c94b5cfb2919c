/*
 * Binds the list window's toolbar buttons, two popup menu items, filter text box, search button,
 * tree, expand-all check box and grid to fields by looking each one up by name. It then routes
 * their events to the form's Action, cast to CtypeListAction. All responses to user input live in
 * that action object; this class holds only the control references and the wiring. The lookups
 * have to finish before the subscriptions, because each subscription dereferences a field filled
 * by a lookup. Action must already be a CtypeListAction when InitializeAction runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using System.Windows.Browser;

namespace IndustryTradeClient.BasicInfo.Report
{
    /// <summary>
    /// CtypeListForm.xaml 的交互逻辑
    /// </summary>
    public class CtypeListForm : Form
    {
        #region stroyboard 自动生成的变量

        /// <summary>
        /// Control references filled by name in InitializeAction. Each one stays null until that
        /// method runs, so code that reads them earlier sees null.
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
        internal Label lblClassPath;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal TextEdit edtFilter;
        internal SpeedButton btnSearch;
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
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnPrior = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPrior");
            this.btnClassed = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClassed");
            this.meSaveBase = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveBase");
            // Looked up into a local, not a field, so nothing else in this class can reach it. It
            // is needed here only to attach DoCopyAdd to its Click.
            MenuItem menu1=this.GetControl<MenuItem>("__menuItem1");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSubClass = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSubClass");
            this.meSaveSubBase = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveSubBase");
            // Same pattern as the first menu item: a local used only to attach DoCopyCategory.
            MenuItem menu2 = this.GetControl<MenuItem>("__menuItem2");
            this.btnList = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnList");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblClassPath = this.GetControl<Label>("lblClassPath");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.edtFilter = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtFilter");
            this.btnSearch = this.GetControl<Galbenia.Windows.Controls.SpeedButton>("btnSearch");
            this.BaseInfoTree = this.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            this.chkExpandAll = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCheckBox>("chkExpandAll");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Explicit cast of the form's Action. If Action is of another type, this throws
            // InvalidCastException before any handler is attached, and no control gets its events.
            CtypeListAction eventListener = ((CtypeListAction)(this.Action));
            // Every handler below is an instance method of this one action object, so any state
            // the action keeps is shared across all of these events.
            this.Loaded += new System.EventHandler(eventListener.OnFormLoaded);
            // BtnRefreshData is attached here and again to the grid's RefreshMenuClick, so the
            // toolbar button and the grid's refresh menu run the same handler.
            this.btnRefresh.Click += new System.EventHandler(eventListener.BtnRefreshData);
            this.btnPrior.Click += new System.EventHandler(eventListener.DoPrior);
            // The button named btnClassed goes to DoAdd, and the one named btnSubClass goes to
            // DoCategory. The pairing is set only by these lines, so keep a button and its handler
            // together when editing.
            this.btnClassed.Click += new System.EventHandler(eventListener.DoAdd);
            menu1.Click += new System.EventHandler(eventListener.DoCopyAdd);
            this.btnModify.Click += new System.EventHandler(eventListener.DoModify);
            this.btnDelete.Click += new System.EventHandler(eventListener.DoDelete);
            this.btnSubClass.Click += new System.EventHandler(eventListener.DoCategory);
            menu2.Click += new System.EventHandler(eventListener.DoCopyCategory);
            this.btnList.Click += new System.EventHandler(eventListener.DoListBase);
            this.btnHelp.Click += new System.EventHandler(eventListener.HClick);
            this.btnClose.Click += new System.EventHandler(eventListener.DoClose);
            // The grid operation bar raises three separate events. Filter, locate and grid refresh
            // each get their own handler, and DoGridRefresh is a different handler from
            // BtnRefreshData.
            this.GridOperation.GridFilterClick += new System.EventHandler(eventListener.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(eventListener.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(eventListener.DoGridRefresh);
            // KeyDown uses the generic EventHandler with KeyEventArgs, so edtFilter_KeyDown
            // receives the key data. btnSearch_Click is attached separately to the search button.
            this.edtFilter.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(eventListener.edtFilter_KeyDown);
            this.btnSearch.Click += new System.EventHandler(eventListener.btnSearch_Click);
            this.BaseInfoTree.TreeNodeClick += new System.EventHandler(eventListener.OnTreeNodeClick);
            this.chkExpandAll.Click += new System.EventHandler(eventListener.OnExpandAllClick);
            this.grid.RefreshMenuClick += new System.EventHandler(eventListener.BtnRefreshData);
            // LayerChange and GetRowNo carry typed argument classes, which DoOnLayerChange and
            // DoGetRowNo receive. By signature, the other grid events pass plain EventArgs.
            this.grid.LayerChange += new System.EventHandler<Galbenia.Windows.Controls.XWGridLayerChangeEventArgs>(eventListener.DoOnLayerChange);
            this.grid.RowDoubleClick += new System.EventHandler(eventListener.OnRowDblClick);
            this.grid.SelectionChanged += new System.EventHandler(eventListener.OnGridSelectionChanged);
            this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(eventListener.DoGetRowNo);
        }
        #endregion 自动生成的变量
    }
}
