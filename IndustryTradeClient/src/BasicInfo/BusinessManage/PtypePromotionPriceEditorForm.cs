/*
 * Binds the promotion-price editor's named controls to fields and hands their events to the form's
 * PtypePromotionPriceEditorAction, which does the handling; this class only connects the two.
 * InitializeAction first fetches every control by name from the base form, then casts base.Action
 * and attaches handlers. The fetches must come first because each subscription is made on the
 * instance a fetch returned. Header editors share one DoDataChange handler for their Change
 * events. The product grid and the level grid get handlers per grid and per column, and some
 * columns are reachable only inside this method.
 */
namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    using System.Windows.Input;

    public class PtypePromotionPriceEditorForm : Form
    {
        /// <summary>
        /// All of these fields stay null until InitializeAction fills them, so no other code may
        /// use them before that method has run. chkContinued is fetched but, unlike chkTaxPrice, is
        /// given no Change handler, so toggling it does not reach DoDataChange through this wiring.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox chkContinued;
        internal Galbenia.Windows.Controls.CheckBox chkTaxPrice;
        internal Galbenia.Windows.Controls.DateEdit edtBeginDate;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        internal Galbenia.Windows.Controls.DateEdit edtEndDate;
        internal Galbenia.Windows.Controls.TextEdit edtFullName;
        internal Galbenia.Windows.Controls.TextEdit edtMaker;
        internal Galbenia.Windows.Controls.TextEdit edtModifier;
        internal Galbenia.Windows.Controls.TextEdit edtModifyTime;
        internal Galbenia.Windows.Controls.TextEdit edtNumber;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        /// <summary>
        /// btnPrint and printAction are only fetched into fields; no handler is attached to them
        /// here.
        /// </summary>
        internal Galbenia.Windows.Controls.XWPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid levelGrid;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid ptypeGrid;

        /// <summary>
        /// Resolves controls through GetControl by their names, then subscribes the action's
        /// methods. The cast on base.Action throws InvalidCastException if the form's action is of
        /// another type, and then no handler at all is attached, because every subscription comes
        /// after the cast.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.btnPrint = base.GetControl<Galbenia.Windows.Controls.XWPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnSave = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.edtNumber = base.GetControl<Galbenia.Windows.Controls.TextEdit>("edtNumber");
            this.edtFullName = base.GetControl<Galbenia.Windows.Controls.TextEdit>("edtFullName");
            this.edtBillDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
            this.edtBType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtBeginDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBeginDate");
            this.edtEndDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtEndDate");
            this.edtSummary = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.edtMaker = base.GetControl<Galbenia.Windows.Controls.TextEdit>("edtMaker");
            this.edtModifier = base.GetControl<Galbenia.Windows.Controls.TextEdit>("edtModifier");
            this.edtModifyTime = base.GetControl<Galbenia.Windows.Controls.TextEdit>("edtModifyTime");
            this.chkTaxPrice = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkTaxPrice");
            this.chkContinued = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkContinued");
            this.ptypeGrid = base.GetControl<CMXWGrid>("ptypeGrid");
            // The grid columns are looked up by their full names and kept only in locals, so their
            // events can be wired here but the columns are not reachable later through fields.
            Galbenia.Windows.Controls.SelectorColumn column = base.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍ptypeGrid卍selectorColumn1");
            Galbenia.Windows.Controls.SelectorColumn column2 = base.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍ptypeGrid卍selectorColumn2");
            Galbenia.Windows.Controls.TextColumn column3 = base.GetControl<Galbenia.Windows.Controls.TextColumn>("__卍ptypeGrid卍textColumn1");
            this.levelGrid = base.GetControl<CMXWGrid>("levelGrid");
            Galbenia.Windows.Controls.TextColumn column4 = base.GetControl<Galbenia.Windows.Controls.TextColumn>("__卍levelGrid卍textColumn1");
            Galbenia.Windows.Controls.XWNumberColumn column5 = base.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍levelGrid卍xWNumberColumn1");
            Galbenia.Windows.Controls.XWNumberColumn column6 = base.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍levelGrid卍xWNumberColumn2");
            PtypePromotionPriceEditorAction action = (PtypePromotionPriceEditorAction) base.Action;
            base.Loaded += new EventHandler(action.DoFormLoaded);
            this.btnSave.Click += new EventHandler(action.DoSave);
            this.btnClose.Click += new EventHandler(action.DoClose);
            // Every header editor, plus chkTaxPrice, routes Change into the same DoDataChange
            // handler. A new header field needs this same subscription to be treated like the
            // others.
            this.edtNumber.Change += new EventHandler(action.DoDataChange);
            this.edtFullName.Change += new EventHandler(action.DoDataChange);
            this.edtBillDate.Change += new EventHandler(action.DoDataChange);
            // The bill, begin and end dates share DoDateGotFocus and DoDateLostFocus, so any
            // change to those two handlers affects all three date editors at once.
            this.edtBillDate.GotFocus += new EventHandler(action.DoDateGotFocus);
            this.edtBillDate.LostFocus += new EventHandler(action.DoDateLostFocus);
            this.edtBType.Change += new EventHandler(action.DoDataChange);
            // Only edtBType gets a SelectorInit handler. edtSummary, the other selector editor, is
            // given a KeyDown handler instead.
            this.edtBType.SelectorInit += new EventHandler<SelectorInitEventArgs>(action.DoBtypeSelectorInit);
            this.edtBeginDate.Change += new EventHandler(action.DoDataChange);
            this.edtBeginDate.GotFocus += new EventHandler(action.DoDateGotFocus);
            this.edtBeginDate.LostFocus += new EventHandler(action.DoDateLostFocus);
            this.edtEndDate.Change += new EventHandler(action.DoDataChange);
            this.edtEndDate.GotFocus += new EventHandler(action.DoDateGotFocus);
            this.edtEndDate.LostFocus += new EventHandler(action.DoDateLostFocus);
            this.edtSummary.Change += new EventHandler(action.DoDataChange);
            // The generic EventHandler here carries System.Windows.Input.KeyEventArgs, which the
            // using directive above brings in.
            this.edtSummary.KeyDown += new EventHandler<KeyEventArgs>(action.DoSummaryKeyDown);
            this.chkTaxPrice.Change += new EventHandler(action.DoDataChange);
            // The product grid sends begin-edit, context-menu, after-bind, selection and
            // after-sort events to the action, so edits and reordering in that grid all pass
            // through these handlers.
            this.ptypeGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.CellBeginEdit);
            this.ptypeGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);
            this.ptypeGrid.AfterDataBind += new EventHandler(action.DoAfterPtypeDataBind);
            this.ptypeGrid.SelectionChanged += new EventHandler(action.DoSelectionChanged);
            this.ptypeGrid.AfterProcessSort += new EventHandler(action.DoAfterPtypeSort);
            // Both selector columns share the same three handlers, so DoPtypeSelect, DoPtypeEnter
            // and DoPtypeChange each receive events from either column.
            column.ButtonClick += new EventHandler<SelectorButtonClickEventArgs>(action.DoPtypeSelect);
            column.EnterPress += new EventHandler<SelectorEnterPressEventArgs>(action.DoPtypeEnter);
            column.Change += new EventHandler<ColumnChangeEventArgs>(action.DoPtypeChange);
            column2.ButtonClick += new EventHandler<SelectorButtonClickEventArgs>(action.DoPtypeSelect);
            column2.EnterPress += new EventHandler<SelectorEnterPressEventArgs>(action.DoPtypeEnter);
            column2.Change += new EventHandler<ColumnChangeEventArgs>(action.DoPtypeChange);
            column3.DoubleClick += new EventHandler(action.DoUnitDoubleClick);
            // The level grid has its own begin-edit and cell-click handlers, separate from the
            // ones on ptypeGrid.
            this.levelGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoLevelGridCellBeginEdit);
            this.levelGrid.CellClick += new EventHandler<DataGridCellClickEventArgs>(action.DoLevelGridCellClick);
            ((System.Windows.UIElement) this.levelGrid).LostFocus += new System.Windows.RoutedEventHandler(action.DoLevelLostFocus);
            ((System.Windows.UIElement) this.levelGrid).KeyDown += new KeyEventHandler(action.DoLevelKeyDown);
            // The text column and both number columns of the level grid each report Change to a
            // different handler.
            column4.Change += new EventHandler<ColumnChangeEventArgs>(action.DoHigherQtyChanged);
            column5.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSalePriceChanged);
            column6.Change += new EventHandler<ColumnChangeEventArgs>(action.DoDiscountChanged);
            // Only column6 handles Enter, so pressing Enter in the other level columns does not
            // reach DoLevelGridEnterPress through this wiring.
            column6.EnterPress += new EventHandler<NumberColumnEnterPressEventArgs>(action.DoLevelGridEnterPress);
        }
    }
}
