/*
 * Connects a bill-style entry form to the BuyTestingReportAction that handles its events. The form
 * has header edit fields, a toolbar and a grid with seven editable columns. InitializeAction looks
 * up each named control through GetControl, keeps the header controls and grid in internal fields,
 * and holds the grid's columns in locals. It then casts the form's Action to
 * BuyTestingReportAction and subscribes form-level, toolbar, header selector, grid and column
 * events to the action's methods. Several columns share handlers, so a handler may be reached from
 * more than one column.
 */
namespace IndustryTradeClient.BuyManage.BusinessManage
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeClient.BuyManage;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    public class BuyTestingReportForm : Form
    {
        /// <summary>
        /// Filled only by InitializeAction; until it runs these fields are null.
        /// </summary>
        internal CMToolButton btnClose;
        internal CMToolButton btnDelete;
        internal CMToolButton btnHelp;
        internal CMToolPrintButton btnPrint;
        internal CMToolButton btnSave;
        internal NumberEdit edtBillQty;
        internal XWSelectorEdit edtComment;
        internal TextEdit edtCheckNumber;
        internal XWSelectorEdit edtEtype;
        internal TextEdit edtEtype2;
        internal TextEdit edtNumber;
        internal TextEdit edtOrderNumber;
        internal TextEdit edtPtype;
        internal TextEdit edtStandard;
        internal TextEdit edtType;
        internal CMXWGrid grid;
        internal CMReportAction printAction;

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.btnSave = base.GetControl<CMToolButton>("btnSave");
            this.btnDelete = base.GetControl<CMToolButton>("btnDelete");
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.edtNumber = base.GetControl<TextEdit>("edtNumber");
            this.edtPtype = base.GetControl<TextEdit>("edtPtype");
            this.edtStandard = base.GetControl<TextEdit>("edtStandard");
            this.edtType = base.GetControl<TextEdit>("edtType");
            this.edtBillQty = base.GetControl<NumberEdit>("edtBillQty");
            this.edtEtype = base.GetControl<XWSelectorEdit>("edtEtype");
            this.edtCheckNumber = base.GetControl<TextEdit>("edtCheckNumber");
            this.edtOrderNumber = base.GetControl<TextEdit>("edtOrderNumber");
            this.edtComment = base.GetControl<XWSelectorEdit>("edtComment");
            this.edtEtype2 = base.GetControl<TextEdit>("edtEtype2");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // The seven columns are held only in locals, because after this method only their
            // event subscriptions are needed.
            XWSelectorColumn column = base.GetControl<XWSelectorColumn>("__卍grid卍xWSelectorColumn1");
            XWSelectorColumn column2 = base.GetControl<XWSelectorColumn>("__卍grid卍xWSelectorColumn2");
            XWSelectorColumn column3 = base.GetControl<XWSelectorColumn>("__卍grid卍xWSelectorColumn3");
            XWSelectorColumn column4 = base.GetControl<XWSelectorColumn>("__卍grid卍xWSelectorColumn4");
            XWNumberColumn column5 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");
            XWNumberColumn column6 = base.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn2");
            TextColumn column7 = base.GetControl<TextColumn>("__卍grid卍textColumn1");
            // An explicit cast, so an Action of another type throws InvalidCastException here
            // before any handler is attached.
            BuyTestingReportAction form = (BuyTestingReportAction) base.Action;
            // Closing passes CancelEventArgs, so DoClosing can set Cancel to keep the form open.
            base.Closing += new EventHandler<CancelEventArgs>(form.DoClosing);
            base.Loaded += new EventHandler(form.DoLoaded);
            // Change is the form's own event, separate from the per-column Change events wired
            // below.
            base.Change += new EventHandler(form.DoChange);
            this.btnSave.Click += new EventHandler(form.btnSaveClick);
            this.btnDelete.Click += new EventHandler(form.btnDeleteClick);
            this.btnHelp.Click += new EventHandler(form.HOnClick);
            this.btnClose.Click += new EventHandler(form.BtnCloseClick);
            // Of the two selector edits, only edtEtype gets a SelectorInit handler here;
            // edtComment gets none.
            this.edtEtype.SelectorInit += new EventHandler<SelectorInitEventArgs>(form.DoEtypeSelectorInit);
            // CellBeginEdit passes DataGridCellBeginEditEventArgs to DoGridCellBeginEdit before a
            // cell enters edit mode.
            this.grid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(form.DoGridCellBeginEdit);
            this.grid.AfterDataBind += new EventHandler(form.DoGridAfterDataBind);
            // The first two selector columns share the same four handlers, so those handlers must
            // take the column from sender or event args when the columns need to differ.
            column.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(form.DoTItypeSelected);
            column.SelectorInit += new EventHandler<SelectorInitEventArgs>(form.DoTItypeSelectorInit);
            column.EnterPress += new EventHandler<SelectorEnterPressEventArgs>(form.DoTItypeEnterPress);
            column.Change += new EventHandler<ColumnChangeEventArgs>(form.DoTItypeChange);
            column2.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(form.DoTItypeSelected);
            column2.SelectorInit += new EventHandler<SelectorInitEventArgs>(form.DoTItypeSelectorInit);
            column2.EnterPress += new EventHandler<SelectorEnterPressEventArgs>(form.DoTItypeEnterPress);
            column2.Change += new EventHandler<ColumnChangeEventArgs>(form.DoTItypeChange);
            // The third and fourth selector columns react only to Change, both through
            // DoEtypeChange.
            column3.Change += new EventHandler<ColumnChangeEventArgs>(form.DoEtypeChange);
            column4.Change += new EventHandler<ColumnChangeEventArgs>(form.DoEtypeChange);
            // Both number columns route their changes to DoQtyChange.
            column5.Change += new EventHandler<ColumnChangeEventArgs>(form.DoQtyChange);
            column6.Change += new EventHandler<ColumnChangeEventArgs>(form.DoQtyChange);
            // The text column reacts only to double-clicks, through DoWasteReasonDblClick.
            column7.DoubleClick += new EventHandler(form.DoWasteReasonDblClick);
        }
    }
}
