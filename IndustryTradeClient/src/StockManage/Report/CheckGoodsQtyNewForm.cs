/*
 * Binds the stock-count entry layout to its action. InitializeAction looks up each named control
 * and keeps the long-lived ones in internal fields. It then casts the form's Action to
 * CheckGoodsQtyNewAction and attaches that action's handlers to form load, the toolbar buttons and
 * menu items, the grid, its columns and the header editors. All lookups come before the cast and
 * the subscriptions, because each subscription reads a field or local that must already hold its
 * control. Beyond these lookups and subscriptions the class has no logic of its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// Stock-count entry screen: grid editing, stock quantity import, save, and draft generation,
    /// with or without loading the draft afterwards.
    /// </summary>
    public class CheckGoodsQtyNewForm : global::Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// With Just My Code enabled, the debugger treats this method as non-user code and steps
        /// through it. Stepping from form setup therefore passes this wiring without stopping.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // The three hidden fields are only stored here, with no event attached. Any code that
            // uses them reaches them through these internal fields.
            this.queryParams = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.retRecords = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.kfullname = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("kfullname");
            // btnPrint and printAction are looked up but get no handler in this method, so their
            // click behaviour is not routed to CheckGoodsQtyNewAction here.
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            // The import and btnPtypeOther buttons each have their own click handler. They share
            // nothing with the save or draft buttons wired below.
            this.btnImportStockQty = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnImportStockQty");
            this.btnPtypeOther = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPtypeOther");
            this.btnSave = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            // The toolbar button and the meBuildDraftAndLoad menu item share one handler, while
            // meBuildDraft has its own. Keep the three wired this way so that "build only" stays
            // separate from "build and load".
            this.btnBuildDraftAndLoad = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnBuildDraftAndLoad");
            // The popup menu itself is only stored and gets no event. Only its two menu items are
            // wired below.
            this.pmBuildDraftAndLoad = base.GetControl<global::Galbenia.Windows.Controls.PopupMenu>("pmBuildDraftAndLoad");
            this.meBuildDraftAndLoad = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meBuildDraftAndLoad");
            this.meBuildDraft = base.GetControl<global::Galbenia.Windows.Controls.MenuItem>("meBuildDraft");
            this.btnCheckMachine = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCheckMachine");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            // lblCondition is held in a field and receives no handler, so nothing in this method
            // updates it.
            this.lblCondition = base.GetControl<global::Galbenia.Windows.Controls.Label>("lblCondition");
            // The grid field is assigned before the column lookups. Those lookups still go through
            // GetControl by full generated name, not through this field.
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The selector columns are numbered by their generated names, so column order in the
            // layout decides which column gets which handlers below.
            global::Galbenia.Windows.Controls.SelectorColumn __卍grid卍selectorColumn1 = base.GetControl<global::Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn1");
            global::Galbenia.Windows.Controls.SelectorColumn __卍grid卍selectorColumn2 = base.GetControl<global::Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn2");
            global::Galbenia.Windows.Controls.TextColumn __卍grid卍textColumn1 = base.GetControl<global::Galbenia.Windows.Controls.TextColumn>("__卍grid卍textColumn1");
            global::Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn1 = base.GetControl<global::Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            global::Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn2 = base.GetControl<global::Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn2");
            global::Galbenia.Windows.Controls.TextColumn __卍grid卍textColumn2 = base.GetControl<global::Galbenia.Windows.Controls.TextColumn>("__卍grid卍textColumn2");
            global::Galbenia.Windows.Controls.TextColumn __卍grid卍textColumn3 = base.GetControl<global::Galbenia.Windows.Controls.TextColumn>("__卍grid卍textColumn3");
            global::Galbenia.Windows.Controls.DateColumn __卍grid卍dateColumn1 = base.GetControl<global::Galbenia.Windows.Controls.DateColumn>("__卍grid卍dateColumn1");
            // The columns are held in locals, not fields, so no field of this form refers to them
            // once this method returns. Only the grid and the attached delegates keep them
            // connected to the action.
            global::Galbenia.Windows.Controls.XWSelectorColumn __卍grid卍xWSelectorColumn1 = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn1");
            global::Galbenia.Windows.Controls.XWSelectorColumn __卍grid卍xWSelectorColumn2 = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn2");
            global::Galbenia.Windows.Controls.XWSelectorColumn __卍grid卍xWSelectorColumn3 = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn3");
            global::Galbenia.Windows.Controls.XWSelectorColumn __卍grid卍xWSelectorColumn4 = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorColumn>("__卍grid卍xWSelectorColumn4");
            global::Galbenia.Windows.Controls.SelectorColumn __卍grid卍selectorColumn3 = base.GetControl<global::Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn3");
            global::Galbenia.Windows.Controls.SelectorColumn __卍grid卍selectorColumn4 = base.GetControl<global::Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn4");
            // Unlike the grid columns, the two type editors, the date editor and the comment box
            // are kept in fields, so they stay reachable after setup.
            this.edteType1 = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edteType1");
            this.edteType2 = base.GetControl<global::Galbenia.Windows.Controls.XWSelectorEdit>("edteType2");
            this.date = base.GetControl<global::Galbenia.Windows.Controls.DateEdit>("date");
            this.comment = base.GetControl<global::Galbenia.Windows.Controls.TextEdit>("comment");
            // A direct cast throws InvalidCastException if Action has another type. Because the
            // cast runs after every lookup but before any +=, such a failure leaves the fields
            // filled but no handler attached.
            IndustryTradeClient.StockManage.Report.CheckGoodsQtyNewAction Action_Dealt = (IndustryTradeClient.StockManage.Report.CheckGoodsQtyNewAction)this.Action;
            // Each += adds one more delegate. If InitializeAction ran a second time on the same
            // form, every handler below would run twice per event.
            this.Loaded += new System.EventHandler(Action_Dealt.DoFormLoaded);
            this.btnQueryCond.Click += new System.EventHandler(Action_Dealt.DoBtnQueryConditonClick);
            this.btnImportStockQty.Click += new System.EventHandler(Action_Dealt.BtnImportStockQtyClick);
            this.btnPtypeOther.Click += new System.EventHandler(Action_Dealt.BtnPtypeOtherClick);
            // Save has a single entry point, the toolbar button. No menu item shares its handler.
            this.btnSave.Click += new System.EventHandler(Action_Dealt.BtnSaveClick);
            this.btnBuildDraftAndLoad.Click += new System.EventHandler(Action_Dealt.DobtnBuildDraftAndLoadClick);
            this.meBuildDraftAndLoad.Click += new System.EventHandler(Action_Dealt.DobtnBuildDraftAndLoadClick);
            this.meBuildDraft.Click += new System.EventHandler(Action_Dealt.DobtnBuildDraftClick);
            this.btnCheckMachine.Click += new System.EventHandler(Action_Dealt.BtnCheckMachineClick);
            this.btnHelp.Click += new System.EventHandler(Action_Dealt.HClick);
            this.btnClose.Click += new System.EventHandler(Action_Dealt.BtnCloseClick);
            // CellRendering and CellBeginEdit are attached to the grid itself. They therefore
            // apply to cells of every column, including columns that also have their own handlers
            // below.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(Action_Dealt.OnCellRendering);
            this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(Action_Dealt.OnCellBeginEdit);
            // Selector columns 1 and 2 share the same four handlers for button click, change,
            // selector init and Enter. Whatever those handlers do differently for each column has
            // to come from the event arguments.
            __卍grid卍selectorColumn1.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(Action_Dealt.DoPtypeColumnClick);
            __卍grid卍selectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.DoSelectionColumnChange);
            __卍grid卍selectorColumn1.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(Action_Dealt.DoSelectorInit);
            __卍grid卍selectorColumn1.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(Action_Dealt.DoEnterPress);
            // Column 2 repeats column 1's four subscriptions in the same order, so both columns
            // behave alike unless the handlers read the event arguments.
            __卍grid卍selectorColumn2.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(Action_Dealt.DoPtypeColumnClick);
            __卍grid卍selectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.DoSelectionColumnChange);
            __卍grid卍selectorColumn2.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(Action_Dealt.DoSelectorInit);
            __卍grid卍selectorColumn2.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(Action_Dealt.DoEnterPress);
            // Text column 1 gets only a DoubleClick handler and no Change handler. Edits typed
            // into it do not reach OnGridChange or any other change handler from this method.
            __卍grid卍textColumn1.DoubleClick += new System.EventHandler(Action_Dealt.DoUnitDoubleClick);
            // Only number column 1 goes to DoQtyOnChange. Number column 2, the text, date and XW
            // selector columns all go to the generic OnGridChange.
            __卍grid卍xWNumberColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.DoQtyOnChange);
            __卍grid卍xWNumberColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.OnGridChange);
            __卍grid卍textColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.OnGridChange);
            __卍grid卍textColumn3.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.OnGridChange);
            // The grid's date column sends its changes to OnGridChange, not to DoDateOnChange. A
            // date edited in a row and the header date therefore take different paths.
            __卍grid卍dateColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.OnGridChange);
            // XW selector columns 1 and 2 initialise through DoCT1SelectorInit and columns 3 and 4
            // through DoCT2SelectorInit, so they pair up into two lookup groups.
            __卍grid卍xWSelectorColumn1.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(Action_Dealt.DoCT1SelectorInit);
            // Besides the group-specific init handler, every XW selector column still sends its
            // value changes to the shared OnGridChange.
            __卍grid卍xWSelectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.OnGridChange);
            __卍grid卍xWSelectorColumn2.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(Action_Dealt.DoCT1SelectorInit);
            __卍grid卍xWSelectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.OnGridChange);
            __卍grid卍xWSelectorColumn3.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(Action_Dealt.DoCT2SelectorInit);
            __卍grid卍xWSelectorColumn3.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.OnGridChange);
            __卍grid卍xWSelectorColumn4.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(Action_Dealt.DoCT2SelectorInit);
            __卍grid卍xWSelectorColumn4.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.OnGridChange);
            // Selector columns 3 and 4 have their own Select and Enter handlers, numbered to
            // match, plus the shared OnGridChange.
            __卍grid卍selectorColumn3.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(Action_Dealt.DoCustom3Select);
            __卍grid卍selectorColumn3.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(Action_Dealt.DoCustom3Enter);
            __卍grid卍selectorColumn3.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.OnGridChange);
            __卍grid卍selectorColumn4.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(Action_Dealt.DoCustom4Select);
            __卍grid卍selectorColumn4.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(Action_Dealt.DoCustom4Enter);
            __卍grid卍selectorColumn4.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(Action_Dealt.OnGridChange);
            // The two type editors and the comment box share DoEditChange. The date editor alone
            // uses DoDateOnChange.
            this.edteType1.Change += new System.EventHandler(Action_Dealt.DoEditChange);
            this.edteType2.Change += new System.EventHandler(Action_Dealt.DoEditChange);
            this.date.Change += new System.EventHandler(Action_Dealt.DoDateOnChange);
            this.comment.Change += new System.EventHandler(Action_Dealt.DoEditChange);
        }

        /// <summary>
        /// These fields have no initializers and are assigned only inside InitializeAction, so they
        /// hold null until it has run. Being internal, they can be reached from any class in the
        /// assembly.
        /// </summary>
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Galbenia.Windows.Controls.HiddenField retRecords;
        internal global::Galbenia.Windows.Controls.HiddenField kfullname;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnImportStockQty;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPtypeOther;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBuildDraftAndLoad;
        internal global::Galbenia.Windows.Controls.PopupMenu pmBuildDraftAndLoad;
        internal global::Galbenia.Windows.Controls.MenuItem meBuildDraftAndLoad;
        internal global::Galbenia.Windows.Controls.MenuItem meBuildDraft;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCheckMachine;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        /// <summary>
        /// grid is the only grid reference kept in a field. Its columns are reached here only
        /// through the generated names above.
        /// </summary>
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal global::Galbenia.Windows.Controls.XWSelectorEdit edteType1;
        internal global::Galbenia.Windows.Controls.XWSelectorEdit edteType2;
        internal global::Galbenia.Windows.Controls.DateEdit date;
        internal global::Galbenia.Windows.Controls.TextEdit comment;
    }
}
