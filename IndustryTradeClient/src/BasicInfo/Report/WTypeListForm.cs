/*
 * Connects a list form with a grid to a WTypeListAction. The wiring is the same as
 * PositionListForm's, except that there is no tree, no expand checkbox and no Loaded handler.
 * InitializeAction fetches each control by name, keeps two menu items only as locals, casts the
 * form's Action, and then attaches action methods. The lookups must run before the subscriptions,
 * because the subscriptions read those fields.
 */
namespace IndustryTradeClient.BasicInfo.Report
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class WTypeListForm : Form
    {
        /// <summary>
        /// parID, the print controls, both popup menus and lblClassPath are fetched but get no
        /// handler here.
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
            // This menu item and __menuItem2 below are held only in locals, so after this method
            // no field refers to them.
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
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException if Action is another type, so the form must
            // already be paired with a WTypeListAction.
            WTypeListAction action = ((WTypeListAction)(this.Action));
            // BtnRefreshData is also attached to grid.RefreshMenuClick below, so the toolbar
            // button and the grid menu refresh through one handler.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.btnPrior.Click += new System.EventHandler(action.DoPrior);
            // btnClassed goes to DoAdd and __menuItem1 goes to DoCopyAdd; btnSubClass and
            // __menuItem2 pair the same way with DoCategory and DoCopyCategory.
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
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshData);
            // LayerChange and GetRowNo are the grid's two typed events: DoOnLayerChange receives
            // XWGridLayerChangeEventArgs and DoGetRowNo receives DataGridGetRowNoEventArgs.
            this.grid.LayerChange += new System.EventHandler<XWGridLayerChangeEventArgs>(action.DoOnLayerChange);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
            this.grid.SelectionChanged += new System.EventHandler(action.OnGridSelectionChanged);
            this.grid.GetRowNo += new System.EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
        }

        public WTypeListForm()
        {
        }
    }
}
