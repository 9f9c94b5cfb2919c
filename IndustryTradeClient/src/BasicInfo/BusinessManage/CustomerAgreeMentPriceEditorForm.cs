#pragma warning disable 1591

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    /// <summary>
    /// Each field below is null until InitializeAction assigns it, so code that reads a field
    /// before that method runs gets a null reference.
    /// </summary>
    public class CustomerAgreeMentPriceEditorForm : Form
    {
        /// <summary>
        /// Fields are internal, so any code in the assembly can reach these controls; btnPrint,
        /// printAction and lblTitle get no event handler in this file.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnMakePrice;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        internal Galbenia.Windows.Controls.CheckBox chkIsTaxPrice;
        internal Galbenia.Windows.Controls.CheckBox chkContinued;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        /// <summary>
        /// DebuggerNonUserCode marks the method as non-user code, so a debugger using Just My Code
        /// steps over it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // All lookups run before any subscription below, because adding a handler to a field
            // that is still null would throw NullReferenceException. Renaming a control requires
            // changing its matching string here.
            this.btnMakePrice = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnMakePrice");
            this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.chkIsTaxPrice = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkIsTaxPrice");
            this.chkContinued = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkContinued");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The grid columns are not stored in fields; once this method returns, the form holds
            // no direct reference to them, so handlers for them can only be added here.
            Galbenia.Windows.Controls.SelectorColumn __卍grid卍selectorColumn1 = this.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn1");
            Galbenia.Windows.Controls.SelectorColumn __卍grid卍selectorColumn2 = this.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn2");
            Galbenia.Windows.Controls.TextColumn __卍grid卍textColumn1 = this.GetControl<Galbenia.Windows.Controls.TextColumn>("__卍grid卍textColumn1");
            Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            // Every subscription line casts this.Action to CustomerAgreeMentPriceEditorAction
            // again; if Action is of another type the first cast throws InvalidCastException and
            // no later handlers are attached.
            this.btnMakePrice.Click += new System.EventHandler(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoMakePrice);
            this.btnSave.Click += new System.EventHandler(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoSave);
            this.btnClose.Click += new System.EventHandler(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoClose);
            // Change on the customer selector goes to DoCustomerDataChange, a different handler
            // from the DoDataChange used by the grid's number column.
            this.edtBType.Change += new System.EventHandler(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoCustomerDataChange);
            this.edtBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoBtypeSelectorInit);
            this.chkIsTaxPrice.Change += new System.EventHandler(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoTaxPriceChange);
            // Three grid-level events go to the action: CellBeginEdit before a cell is edited,
            // ContextMenu for the right-click menu and AfterDataBind after data is bound.
            this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(((CustomerAgreeMentPriceEditorAction)(this.Action)).CellBeginEdit);
            this.grid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoContextMenu);
            this.grid.AfterDataBind += new System.EventHandler(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoAfterDataBind);
            // Both selector columns share the same ButtonClick, EnterPress and Change handlers, so
            // editing DoPtypeSelect, DoPtypeEnter or DoPtypeChange changes the behaviour of both
            // columns at once.
            __卍grid卍selectorColumn1.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoPtypeSelect);
            __卍grid卍selectorColumn1.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoPtypeEnter);
            __卍grid卍selectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoPtypeChange);
            __卍grid卍selectorColumn2.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoPtypeSelect);
            __卍grid卍selectorColumn2.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoPtypeEnter);
            __卍grid卍selectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoPtypeChange);
            // The text column reacts only to DoubleClick, through DoUnitDoubleClick, and has no
            // Change handler here.
            __卍grid卍textColumn1.DoubleClick += new System.EventHandler(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoUnitDoubleClick);
            // Only the number column's Change reaches DoDataChange; value changes in the other
            // three columns go to their own handlers or to none.
            __卍grid卍xWNumberColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(((CustomerAgreeMentPriceEditorAction)(this.Action)).DoDataChange);

        }
    }
}
#pragma warning restore 1591
