/*
 * Connects a promotion-price form's named controls to typed fields and routes their events to a
 * PtypePromotionPriceAction, so the behaviour lives in the action and the form only holds
 * references. InitializeAction first looks up each control by name with GetControl. It then casts
 * the form's Action to the concrete action type and subscribes one action method per event. The
 * lookups must all come before the subscriptions, because every subscription reads a field set in
 * the first half.
 */
namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Input;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class PtypePromotionPriceForm : Form
    {
        /// <summary>
        /// btnPrint, printAction and lblQueryCond are fetched into fields but get no handler in
        /// InitializeAction; other code reaches them only through these internal fields.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnDelete;
        internal CMToolButton btnCopy;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal TextEdit edtFilter;
        internal SpeedButton btnSearch;
        internal Label lblQueryCond;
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
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnNew = this.GetControl<CMToolButton>("btnNew");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnCopy = this.GetControl<CMToolButton>("btnCopy");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.edtFilter = this.GetControl<TextEdit>("edtFilter");
            this.btnSearch = this.GetControl<SpeedButton>("btnSearch");
            this.lblQueryCond = this.GetControl<Label>("lblQueryCond");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
            this.chkExpandAll = this.GetControl<CMCheckBox>("chkExpandAll");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException if Action is another type, so this form must
            // already be paired with a PtypePromotionPriceAction when InitializeAction runs.
            PtypePromotionPriceAction action = ((PtypePromotionPriceAction)(this.Action));
            // Routing Loaded to the action means OnFormLoaded runs only after the form has loaded,
            // by which time every field above has been set.
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            this.btnQueryCond.Click += new System.EventHandler(action.DoQueryCond);
            this.btnRefresh.Click += new System.EventHandler(action.DobtnRefreshClick);
            this.btnNew.Click += new System.EventHandler(action.DoAdd);
            this.btnModify.Click += new System.EventHandler(action.DoModify);
            this.btnDelete.Click += new System.EventHandler(action.DoDelete);
            this.btnCopy.Click += new System.EventHandler(action.DoCopy);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoClose);
            // The filter box is the only control here with a typed KeyEventArgs handler, so the
            // action can see which key was pressed; btnSearch below reaches DoBtnFilterClick by a
            // plain click instead.
            this.edtFilter.KeyDown += new System.EventHandler<KeyEventArgs>(action.edtFilter_KeyDown);
            this.btnSearch.Click += new System.EventHandler(action.DoBtnFilterClick);
            // The grid toolbar's filter, locate and refresh clicks go to DoFilterClick,
            // DoLocateClick and DoGridRefresh, which are separate from DobtnRefreshClick on the
            // top toolbar's refresh button.
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            // A change of tree selection raises DoTreeSelectionChanged, and chkExpandAll on the
            // next line goes to OnExpandAllClick.
            this.BaseInfoTree.SelectionChanged += new System.EventHandler(action.DoTreeSelectionChanged);
            this.chkExpandAll.Click += new System.EventHandler(action.OnExpandAllClick);
            // A row double-click is the only grid event this form handles.
            this.grid.RowDoubleClick += new System.EventHandler(action.DoGridRowDblClick);
        }

        public PtypePromotionPriceForm()
        {
        }
    }
}
