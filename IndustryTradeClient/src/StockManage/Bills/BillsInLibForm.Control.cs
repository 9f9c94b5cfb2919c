/*
 * Binds a bill editing form, with header edits, sixteen user-defined fields and the MainGrid and
 * SerialGrid grids, to its BillInLibAction. InitializeAction first resolves every declared control
 * by name with GetControl. It then casts the form's Action and subscribes the action's handlers to
 * the form's lifecycle events, the toolbar buttons and their menu items, the header edits and
 * MainGrid. Every header edit, the user-defined fields and MainGrid report edits through one
 * shared DoDataChange handler, and most selector edits also raise a selection handler of their
 * own. The lookups must precede the subscriptions, since each += reads a field that is null until
 * it is assigned.
 */
namespace IndustryTradeClient.StockManage.Bills {
    using System;
    using Carpa;
    using Grasp;
    using Galbenia.Windows;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class BillInLibForm : Galbenia.Windows.Controls.Form {
        
        /// <summary>
        /// btnNew, btnModify, btnCancel, btnDelete and btnSave each get a Click handler of their
        /// own in InitializeAction, named after the button.
        /// </summary>
        internal CMToolButton btnNew;
        
        internal CMToolButton btnModify;
        
        internal CMToolButton btnCancel;
        
        internal CMToolButton btnDelete;
        
        internal CMToolButton btnSave;
        
        /// <summary>
        /// A popup menu declared with two items: meSaveBill runs DobtnSaveClick, the same handler
        /// as btnSave, while meSaveToDraft is routed to DobtnSaveAsClick.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
        
        internal Galbenia.Windows.Controls.MenuItem meSaveBill;
        
        internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
        
        /// <summary>
        /// btnAuditing shares DobtnAuditing with meAuditBill, while meUnAuditBill and meReAuditBill
        /// run DobtnUnAuditing and DobtnReAuditing.
        /// </summary>
        internal CMToolButton btnAuditing;
        
        internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
        
        internal Galbenia.Windows.Controls.MenuItem meAuditBill;
        
        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
        
        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
        
        internal CMToolButton btnSerialNo;
        
        /// <summary>
        /// A CMToolMenuButton with its popup menu; of these declarations, only the two menu items
        /// pmiToFactStockInLib and pmiToFactStockOutLib get Click handlers.
        /// </summary>
        internal CMToolMenuButton btnBuildBill;
        
        internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
        
        internal Galbenia.Windows.Controls.MenuItem pmiToFactStockInLib;
        
        internal Galbenia.Windows.Controls.MenuItem pmiToFactStockOutLib;
        
        internal CMToolMenuButton btnCopyBill;
        
        internal Galbenia.Windows.Controls.PopupMenu pmCopyBill;

        /// <summary>
        /// Of this menu's items, only meLoadTemplate is declared as a field; it is wired to
        /// DobtnLoadTemplateClick.
        /// </summary>
        internal CMToolMenuButton btnOperation;
        
        internal Galbenia.Windows.Controls.PopupMenu pmOperation;
        
        internal Galbenia.Windows.Controls.MenuItem meLoadTemplate;
        
        /// <summary>
        /// btnView's menu declares three items; the Click of meViewVoucher goes to
        /// DobtnViewVoucherClick.
        /// </summary>
        internal CMToolMenuButton btnView;
        
        internal Galbenia.Windows.Controls.PopupMenu pmView;
        
        internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
        
        internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
        
        internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
        
        internal CMToolMenuButton btnIntfCommon;
        
        internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
        
        /// <summary>
        /// Pairs a CMToolPrintButton with a CMReportAction, as the report forms above do.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnClose;
        
        /// <summary>
        /// Header display controls resolved by name like the rest: a CMTitleLable, two Images, a
        /// CheckBox and two Labels.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
        
        internal Galbenia.Windows.Controls.Image imgAudit;
        
        internal Galbenia.Windows.Controls.Image imgBillMark;
        
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        
        internal Galbenia.Windows.Controls.Label lbPrintCount;
        
        /// <summary>
        /// edtBillDate is the only control given a LostFocus handler, DoBillDateLostFocus, in
        /// addition to the shared DoDataChange on Change.
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        
        /// <summary>
        /// A ButtonEdit: its text Change goes to DoDataChange and its embedded button to
        /// DoedtBillNumberClick, which are two separate handlers.
        /// </summary>
        internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
        
        internal Galbenia.Windows.Controls.Label lbAuditor;
        
        /// <summary>
        /// XWSelectorEdit header fields; edtBType, edtEType, edtDType, edtKType and edtMType each
        /// raise both Change and SelectorSelected into the action.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtOType;
        
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtKType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        
        /// <summary>
        /// Also an XWSelectorEdit, but it is wired for KeyDown and Change rather than
        /// SelectorSelected.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        
        internal Galbenia.Windows.Controls.VBlock blkUserDefined;
        
        /// <summary>
        /// User-defined fields 01 to 10 are SelectorEdits, 11 to 13 are DateEdits and 14 to 16 are
        /// NumberEdits.
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined01;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined02;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined03;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined04;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined05;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined06;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined07;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined08;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined09;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined10;
        
        internal Galbenia.Windows.Controls.DateEdit edtUserDefined11;
        
        internal Galbenia.Windows.Controls.DateEdit edtUserDefined12;
        
        internal Galbenia.Windows.Controls.DateEdit edtUserDefined13;
        
        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined14;
        
        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined15;
        
        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined16;
        
        /// <summary>
        /// MainGrid raises CellBeginEdit, Change and ContextMenu into the action.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
        
        /// <summary>
        /// Two CMImageButtons and the second grid, SerialGrid, are declared after MainGrid and
        /// resolved last.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNo;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNoAdd;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid SerialGrid;

        /// <summary>
        /// Resolves the controls in field declaration order, then subscribes the action's handlers.
        /// The subscriptions must stay after the lookups because each += dereferences a field.
        /// DebuggerNonUserCode makes the debugger step over this method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction() {
            // GetControl finds a control by the string passed in, not by the field name. Renaming
            // a field therefore leaves its lookup unchanged, and the string is what ties the field
            // to a control.
            this.btnNew = this.GetControl<CMToolButton>("btnNew");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnCancel = this.GetControl<CMToolButton>("btnCancel");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnSave = this.GetControl<CMToolButton>("btnSave");
            // Popup menus and menu items are resolved as controls of their own, separately from
            // the buttons declared beside them.
            this.pmSaveBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");
            this.meSaveBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");
            this.meSaveToDraft = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
            this.btnAuditing = this.GetControl<CMToolButton>("btnAuditing");
            this.pmAuditBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
            this.meAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
            this.meUnAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
            this.meReAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
            this.btnSerialNo = this.GetControl<CMToolButton>("btnSerialNo");
            this.btnBuildBill = this.GetControl<CMToolMenuButton>("btnBuildBill");
            this.pmnBuildBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
            this.pmiToFactStockInLib = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockInLib");
            this.pmiToFactStockOutLib = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockOutLib");
            this.btnCopyBill = this.GetControl<CMToolMenuButton>("btnCopyBill");
            this.pmCopyBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmCopyBill");
            this.btnOperation = this.GetControl<CMToolMenuButton>("btnOperation");
            this.pmOperation = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmOperation");
            this.meLoadTemplate = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meLoadTemplate");
            this.btnView = this.GetControl<CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meViewVoucher = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
            this.meViewPrevBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
            this.meViewNextBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
            this.btnIntfCommon = this.GetControl<CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.LbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
            this.imgAudit = this.GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
            this.imgBillMark = this.GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
            this.ckbShowPopTip = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
            this.lbPrintCount = this.GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
            this.edtBillDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
            this.edtBillNumber = this.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
            this.lbAuditor = this.GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
            this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.edtOType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtOType");
            this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtKType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
            this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.blkUserDefined = this.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
            // The type argument switches at 11 and again at 14 to match the field declarations, so
            // if a control's type changes, its lookup must change together with its field.
            this.edtUserDefined01 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined02");
            this.edtUserDefined03 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined03");
            this.edtUserDefined04 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined04");
            this.edtUserDefined05 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined05");
            this.edtUserDefined06 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined06");
            this.edtUserDefined07 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined07");
            this.edtUserDefined08 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined08");
            this.edtUserDefined09 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined09");
            this.edtUserDefined10 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined10");
            this.edtUserDefined11 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined11");
            this.edtUserDefined12 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined12");
            this.edtUserDefined13 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined13");
            this.edtUserDefined14 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined14");
            this.edtUserDefined15 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined15");
            this.edtUserDefined16 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined16");
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            this.imgBtnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNo");
            this.imgBtnSerialNoAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNoAdd");
            this.SerialGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("SerialGrid");
            // If Action is not a BillInLibAction, this cast throws InvalidCastException after all
            // lookups have run but before any handler is attached, leaving every event below
            // unsubscribed.
            BillInLibAction Action = ((BillInLibAction)(this.Action));
            // Lifecycle handlers are attached first. Closing uses EventHandler<CancelEventArgs>,
            // so DoFormCloseing receives an argument whose Cancel flag it can set; Loading and
            // Loaded each get their own handler.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(Action.DoFormCloseing);
            this.Loading += new System.EventHandler(Action.DoFormLoading);
            this.Loaded += new System.EventHandler(Action.DoFormLoaded);
            // Where a button and a menu item share a handler (btnSave with meSaveBill, btnAuditing
            // with meAuditBill), both paths run identical code, so a change to that handler
            // changes both.
            this.btnNew.Click += new System.EventHandler(Action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(Action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(Action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(Action.DobtnDeleteClick);
            this.btnSave.Click += new System.EventHandler(Action.DobtnSaveClick);
            this.meSaveBill.Click += new System.EventHandler(Action.DobtnSaveClick);
            // The draft save is the only save path routed to DobtnSaveAsClick.
            this.meSaveToDraft.Click += new System.EventHandler(Action.DobtnSaveAsClick);
            this.btnAuditing.Click += new System.EventHandler(Action.DobtnAuditing);
            this.meAuditBill.Click += new System.EventHandler(Action.DobtnAuditing);
            // Un-audit and re-audit are reached through menu items only, and each has a dedicated
            // handler.
            this.meUnAuditBill.Click += new System.EventHandler(Action.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(Action.DobtnReAuditing);
            this.btnSerialNo.Click += new System.EventHandler(Action.DobtnSerialNoClick);
            this.pmiToFactStockInLib.Click += new System.EventHandler(Action.DopmiToFactStockInLibClick);
            this.pmiToFactStockOutLib.Click += new System.EventHandler(Action.DopmiToFactStockOutLibClick);
            this.meLoadTemplate.Click += new System.EventHandler(Action.DobtnLoadTemplateClick);
            this.meViewVoucher.Click += new System.EventHandler(Action.DobtnViewVoucherClick);
            this.btnClose.Click += new System.EventHandler(Action.DobtnCloseClick);
            // From here on, every header edit, all sixteen user-defined fields and MainGrid send
            // Change to the one DoDataChange handler. It receives only sender and EventArgs, so
            // sender is the only thing that tells the sources apart.
            this.edtBillDate.Change += new System.EventHandler(Action.DoDataChange);
            this.edtBillDate.LostFocus += new System.EventHandler(Action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new System.EventHandler(Action.DoDataChange);
            this.edtBillNumber.ButtonClick += new System.EventHandler(Action.DoedtBillNumberClick);
            this.edtBType.Change += new System.EventHandler(Action.DoDataChange);
            // Each SelectorSelected handler takes SelectorSelectedEventArgs, so the signatures of
            // DoBTypeSelected and its sibling handlers are tied to that argument type; each
            // selector with such a handler has one of its own.
            this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(Action.DoBTypeSelected);
            this.edtEType.Change += new System.EventHandler(Action.DoDataChange);
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(Action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(Action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(Action.DoDTypeSelected);
            // edtOType is subscribed to Change alone; unlike the neighbouring selectors, no
            // SelectorSelected handler is attached to it here.
            this.edtOType.Change += new System.EventHandler(Action.DoDataChange);
            this.edtKType.Change += new System.EventHandler(Action.DoDataChange);
            this.edtKType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(Action.DoKTypeSelected);
            this.edtMType.Change += new System.EventHandler(Action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(Action.DoMTypeSelected);
            // KeyDown here uses System.Windows.Input.KeyEventArgs and is the only keyboard handler
            // in this method.
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(Action.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(Action.DoDataChange);
            // The user-defined edits feed DoDataChange whatever their control type, and no other
            // event is wired on them.
            this.edtUserDefined01.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined02.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined03.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined04.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined05.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined06.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined07.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined08.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined09.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined10.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined11.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined12.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined13.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined14.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined15.Change += new System.EventHandler(Action.DoDataChange);
            this.edtUserDefined16.Change += new System.EventHandler(Action.DoDataChange);
            // CellBeginEdit carries DataGridCellBeginEditEventArgs and ContextMenu carries
            // DataGridContextMenuEventArgs, so those handlers see grid-specific details, while
            // Change on MainGrid joins the shared DoDataChange.
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(Action.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(Action.DoDataChange);
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(Action.DoContextMenu);
        }
    }
}
