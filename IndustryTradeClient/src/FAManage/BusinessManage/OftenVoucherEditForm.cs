/*
 * Wires an edit form that has header editors, a toolbar and a detail grid to its action object.
 * InitializeAction looks up the named controls into fields and fetches five grid columns into
 * locals only. It then casts Action to OftenVoucherEditAction and routes these events to that
 * action: load, close, toolbar clicks, header edits, and column init/change/Enter. All four header
 * editors feed one handler. The three selector columns and two number columns are wired straight
 * to the action, so they need no field. btnPrint and printAction are stored but get no handler
 * here.
 */
namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class OftenVoucherEditForm : Galbenia.Windows.Controls.Form
    {
#pragma warning disable 1591
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.TextEdit txtNumber;
        internal Galbenia.Windows.Controls.DropDownEdit dpVoucherType;
        internal Galbenia.Windows.Controls.TextEdit txtExplain;
        internal Galbenia.Windows.Controls.NumberEdit txtQty;
        internal Galbenia.Windows.Controls.CheckBox ckbNotClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
#pragma warning restore 1591
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method. Fields are assigned before
        /// the += lines because those lines dereference them.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnSave = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            txtNumber = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtNumber");
            dpVoucherType = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("dpVoucherType");
            txtExplain = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtExplain");
            txtQty = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("txtQty");
            ckbNotClose = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbNotClose");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Column keys put the grid's name, set between 卍 separators, ahead of the column's own
            // name. The keys must match the layout exactly, so renaming the grid or a column there
            // means editing these strings too.
            Galbenia.Windows.Controls.XWSelectorColumn col1 = base.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn1");
            Galbenia.Windows.Controls.XWSelectorColumn col2 = base.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn2");
            Galbenia.Windows.Controls.XWSelectorColumn col3 = base.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn3");
            // The two number columns go into col6 and col7 and share OnGridColumnChange with col1.
            // That handler therefore sees edits from a selector column and from both numeric
            // columns.
            Galbenia.Windows.Controls.NumberColumn col6 = base.GetControl<Galbenia.Windows.Controls.NumberColumn>("__卍grid卍numberColumn1");
            Galbenia.Windows.Controls.NumberColumn col7 = base.GetControl<Galbenia.Windows.Controls.NumberColumn>("__卍grid卍numberColumn2");
            // The cast throws InvalidCastException unless Action is an OftenVoucherEditAction.
            IndustryTradeClient.FAManage.BusinessManage.OftenVoucherEditAction action = ((IndustryTradeClient.FAManage.BusinessManage.OftenVoucherEditAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // Closing passes a CancelEventArgs, so DoFormClosing can set Cancel for the form to
            // read.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormClosing);
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            // txtNumber, dpVoucherType, txtExplain and txtQty all feed DoTitleDataChanged, so an
            // edit to any header field takes the same path.
            this.txtNumber.Change += new System.EventHandler(action.DoTitleDataChanged);
            this.dpVoucherType.Change += new System.EventHandler(action.DoTitleDataChanged);
            this.txtExplain.Change += new System.EventHandler(action.DoTitleDataChanged);
            this.txtQty.Change += new System.EventHandler(action.DoTitleDataChanged);
            // col1 gets its own SelectorInit handler and also an EnterPress handler. col2 and col3
            // have neither of these; instead they share OnOtherSelectorInit.
            col1.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnSummarySelectorInit);
            col1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnGridColumnChange);
            col1.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(action.DoSummaryColumnEnterPress);
            // col2 and col3 are wired identically to the same init and change handlers, so
            // changing either handler changes the behaviour of both columns.
            col2.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
            col2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnParallelismChangeClick);
            col3.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.OnOtherSelectorInit);
            col3.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnParallelismChangeClick);
            col6.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnGridColumnChange);
            col7.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.OnGridColumnChange);
        }
    }
}
