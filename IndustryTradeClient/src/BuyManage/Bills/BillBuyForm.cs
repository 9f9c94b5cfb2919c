/*
 * Looks up each control declared on this bill form by its string name and connects the control
 * events to handlers on the BillBuyAction object held in Action. All behaviour sits in that action
 * object; this class only keeps references to the controls. InitializeAction sets every field
 * first, then casts Action and subscribes handlers for the form lifecycle, the toolbar, the menus,
 * the editors and the grid. Most editors and MainGrid send their edits to one shared DoDataChange
 * handler. Save and audit can each be started from a toolbar button or a menu item, and both paths
 * call the same handler.
 */
namespace IndustryTradeClient.BuyManage.Bills {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    
    
    public class BillBuyForm : Form {
        
        internal CMToolButton btnNew;
        
        internal CMToolButton btnModify;
        
        internal CMToolButton btnCancel;
        
        internal CMToolButton btnDelete;
        
        internal CMToolButton btnSave;
        
        /// <summary>
        /// Only looked up. No event of this menu is subscribed, so the save Click handlers are
        /// attached to meSaveBill and meSaveToDraft instead.
        /// </summary>
        internal PopupMenu pmSaveBill;
        
        /// <summary>
        /// Uses DobtnSaveClick, the same handler as btnSave. Any change to that handler changes
        /// both the button and this menu item.
        /// </summary>
        internal MenuItem meSaveBill;
        
        /// <summary>
        /// Uses DobtnSaveAsClick. No other control here is wired to that handler.
        /// </summary>
        internal MenuItem meSaveToDraft;
        
        /// <summary>
        /// Clicks go to DobtnAuditing, the same handler used by meAuditBill.
        /// </summary>
        internal CMToolButton btnAuditing;
        
        internal PopupMenu pmAuditBill;
        
        internal MenuItem meAuditBill;
        
        /// <summary>
        /// meUnAuditBill and meReAuditBill do not share the audit handler. They use DobtnUnAuditing
        /// and DobtnReAuditing.
        /// </summary>
        internal MenuItem meUnAuditBill;
        
        internal MenuItem meReAuditBill;
        
        internal CMToolButton btnLoadFromOther;
        
        internal CMToolButton btnSerialNo;
        
        /// <summary>
        /// The button and its popup menu get no handler of their own. Each of the five pmiTo items
        /// below has its own Click handler.
        /// </summary>
        internal CMToolMenuButton btnBuildBill;
        
        internal PopupMenu pmnBuildBill;
        
        internal MenuItem pmiToBillBuyBack;
        
        internal MenuItem pmiToBillInvoice;
        
        internal MenuItem pmiToBillPayMent;
        
        internal MenuItem pmiToFactStockInLib;
        
        internal MenuItem pmiToFactStockOutLib;
        
        /// <summary>
        /// btnCopyBill and pmCopyBill are looked up, but InitializeAction subscribes no event on
        /// either.
        /// </summary>
        internal CMToolMenuButton btnCopyBill;
        
        internal PopupMenu pmCopyBill;
        
        internal CMToolMenuButton btnOperation;
        
        internal PopupMenu pmOperation;
        
        internal MenuItem meAccount;
        
        internal MenuItem meLoadTemplate;
        
        /// <summary>
        /// Of the view items, only meRPProcess and meViewVoucher get Click handlers. meViewPrevBill
        /// and meViewNextBill are only looked up.
        /// </summary>
        internal CMToolMenuButton btnView;
        
        internal PopupMenu pmView;
        
        internal MenuItem meRPProcess;
        
        internal MenuItem meViewVoucher;
        
        internal MenuItem meViewPrevBill;
        
        internal MenuItem meViewNextBill;
        
        /// <summary>
        /// btnIntfCommon and pmIntfBillMenu are only looked up. No handler is attached to them
        /// here.
        /// </summary>
        internal CMToolMenuButton btnIntfCommon;
        
        internal PopupMenu pmIntfBillMenu;
        
        internal CMToolPrintButton btnPrint;
        
        /// <summary>
        /// Looked up together with btnPrint. InitializeAction gives neither of them a handler.
        /// </summary>
        internal CMReportAction printAction;
        
        internal CMToolButton btnClose;
        
        internal VSpacer testvs;
        
        internal CMTitleLable LbTitle;
        
        internal Image imgAudit;
        
        internal Image imgBillMark;
        
        internal CheckBox ckbShowPopTip;
        
        internal Label lbPrintCount;
        
        /// <summary>
        /// Two handlers are subscribed: Change goes to DoDataChange and LostFocus goes to
        /// DoBillDateLostFocus. A typed date is therefore reported both while it is being edited
        /// and when the user leaves the field.
        /// </summary>
        internal DateEdit edtBillDate;
        
        /// <summary>
        /// Change goes to DoDataChange. The editor's ButtonClick goes to DoedtBillNumberClick.
        /// </summary>
        internal ButtonEdit edtBillNumber;
        
        internal Label lbAuditor;
        
        /// <summary>
        /// edtBType and edtSettleBType are the only selectors with a SelectorInit handler. Each has
        /// its own pair of init and selected handlers.
        /// </summary>
        internal XWSelectorEdit edtBType;
        
        internal XWSelectorEdit edtSettleBType;
        
        /// <summary>
        /// edtEType, edtDType, edtMType and edtKType each pair DoDataChange with their own
        /// SelectorSelected handler. None of them has a SelectorInit handler.
        /// </summary>
        internal XWSelectorEdit edtEType;
        
        internal XWSelectorEdit edtDType;
        
        internal XWSelectorEdit edtMType;
        
        internal HBlock hbImgBtn1;
        
        internal XWSelectorEdit edtKType;
        
        /// <summary>
        /// This is the only control with a KeyDown handler (DoSummaryKeyDown). It has no
        /// SelectorSelected handler.
        /// </summary>
        internal XWSelectorEdit edtSummary;
        
        internal HBlock hbImgBtn2;
        
        /// <summary>
        /// Three events are subscribed: Change, SelectorSelected to DoAccountSelected, and
        /// LostFocus to DoAccountLostFocus.
        /// </summary>
        internal XWSelectorEdit edtAccount;
        
        /// <summary>
        /// Change goes to DoDataChange. LostFocus goes to DoAccountTotalLostFocus.
        /// </summary>
        internal NumberEdit edtAccountTotal;
        
        internal DateEdit dtpGatheringDate;
        
        /// <summary>
        /// A TextEdit with no subscribed event.
        /// </summary>
        internal TextEdit lbArAp;
        
        /// <summary>
        /// Only looked up. Each of the sixteen edtUserDefined fields is looked up by its own name,
        /// not through this block.
        /// </summary>
        internal VBlock blkUserDefined;
        
        /// <summary>
        /// Fields 01 to 10 are SelectorEdit, 11 to 13 are DateEdit and 14 to 16 are NumberEdit. All
        /// sixteen send edits to DoDataChange and have no other handler.
        /// </summary>
        internal SelectorEdit edtUserDefined01;
        
        internal SelectorEdit edtUserDefined02;
        
        internal SelectorEdit edtUserDefined03;
        
        internal SelectorEdit edtUserDefined04;
        
        internal SelectorEdit edtUserDefined05;
        
        internal SelectorEdit edtUserDefined06;
        
        internal SelectorEdit edtUserDefined07;
        
        internal SelectorEdit edtUserDefined08;
        
        internal SelectorEdit edtUserDefined09;
        
        internal SelectorEdit edtUserDefined10;
        
        internal DateEdit edtUserDefined11;
        
        internal DateEdit edtUserDefined12;
        
        internal DateEdit edtUserDefined13;
        
        internal NumberEdit edtUserDefined14;
        
        internal NumberEdit edtUserDefined15;
        
        internal NumberEdit edtUserDefined16;
        
        /// <summary>
        /// The only grid given handlers: CellBeginEdit, Change and ContextMenu.
        /// </summary>
        internal CMXWGrid MainGrid;
        
        /// <summary>
        /// imgBtnSerialNo, imgBtnSerialNoAdd and SerialGrid are looked up, but no event of theirs
        /// is subscribed in InitializeAction.
        /// </summary>
        internal CMImageButton imgBtnSerialNo;
        
        internal CMImageButton imgBtnSerialNoAdd;
        
        internal CMXWGrid SerialGrid;
        
        /// <summary>
        /// Sets each control field, then subscribes the action's handlers. DebuggerNonUserCode
        /// makes the debugger step over this method. Each string passed to GetControl matches its
        /// field name, but the compiler does not check that match, so renaming a control means
        /// changing its string too. Every += adds a new subscription, so if this method ran twice,
        /// each handler would run twice per event.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            // All lookups run before any subscription, because each += below reads one of these
            // fields.
            this.btnNew = base.GetControl<CMToolButton>("btnNew");
            this.btnModify = base.GetControl<CMToolButton>("btnModify");
            this.btnCancel = base.GetControl<CMToolButton>("btnCancel");
            this.btnDelete = base.GetControl<CMToolButton>("btnDelete");
            this.btnSave = base.GetControl<CMToolButton>("btnSave");
            this.pmSaveBill = base.GetControl<PopupMenu>("pmSaveBill");
            this.meSaveBill = base.GetControl<MenuItem>("meSaveBill");
            this.meSaveToDraft = base.GetControl<MenuItem>("meSaveToDraft");
            this.btnAuditing = base.GetControl<CMToolButton>("btnAuditing");
            this.pmAuditBill = base.GetControl<PopupMenu>("pmAuditBill");
            this.meAuditBill = base.GetControl<MenuItem>("meAuditBill");
            this.meUnAuditBill = base.GetControl<MenuItem>("meUnAuditBill");
            this.meReAuditBill = base.GetControl<MenuItem>("meReAuditBill");
            this.btnLoadFromOther = base.GetControl<CMToolButton>("btnLoadFromOther");
            this.btnSerialNo = base.GetControl<CMToolButton>("btnSerialNo");
            this.btnBuildBill = base.GetControl<CMToolMenuButton>("btnBuildBill");
            this.pmnBuildBill = base.GetControl<PopupMenu>("pmnBuildBill");
            this.pmiToBillBuyBack = base.GetControl<MenuItem>("pmiToBillBuyBack");
            this.pmiToBillInvoice = base.GetControl<MenuItem>("pmiToBillInvoice");
            this.pmiToBillPayMent = base.GetControl<MenuItem>("pmiToBillPayMent");
            this.pmiToFactStockInLib = base.GetControl<MenuItem>("pmiToFactStockInLib");
            this.pmiToFactStockOutLib = base.GetControl<MenuItem>("pmiToFactStockOutLib");
            this.btnCopyBill = base.GetControl<CMToolMenuButton>("btnCopyBill");
            this.pmCopyBill = base.GetControl<PopupMenu>("pmCopyBill");
            this.btnOperation = base.GetControl<CMToolMenuButton>("btnOperation");
            this.pmOperation = base.GetControl<PopupMenu>("pmOperation");
            this.meAccount = base.GetControl<MenuItem>("meAccount");
            this.meLoadTemplate = base.GetControl<MenuItem>("meLoadTemplate");
            this.btnView = base.GetControl<CMToolMenuButton>("btnView");
            this.pmView = base.GetControl<PopupMenu>("pmView");
            this.meRPProcess = base.GetControl<MenuItem>("meRPProcess");
            this.meViewVoucher = base.GetControl<MenuItem>("meViewVoucher");
            this.meViewPrevBill = base.GetControl<MenuItem>("meViewPrevBill");
            this.meViewNextBill = base.GetControl<MenuItem>("meViewNextBill");
            this.btnIntfCommon = base.GetControl<CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = base.GetControl<PopupMenu>("pmIntfBillMenu");
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.testvs = base.GetControl<VSpacer>("testvs");
            this.LbTitle = base.GetControl<CMTitleLable>("LbTitle");
            this.imgAudit = base.GetControl<Image>("imgAudit");
            this.imgBillMark = base.GetControl<Image>("imgBillMark");
            this.ckbShowPopTip = base.GetControl<CheckBox>("ckbShowPopTip");
            this.lbPrintCount = base.GetControl<Label>("lbPrintCount");
            this.edtBillDate = base.GetControl<DateEdit>("edtBillDate");
            this.edtBillNumber = base.GetControl<ButtonEdit>("edtBillNumber");
            this.lbAuditor = base.GetControl<Label>("lbAuditor");
            this.edtBType = base.GetControl<XWSelectorEdit>("edtBType");
            this.edtSettleBType = base.GetControl<XWSelectorEdit>("edtSettleBType");
            this.edtEType = base.GetControl<XWSelectorEdit>("edtEType");
            this.edtDType = base.GetControl<XWSelectorEdit>("edtDType");
            this.edtMType = base.GetControl<XWSelectorEdit>("edtMType");
            this.hbImgBtn1 = base.GetControl<HBlock>("hbImgBtn1");
            this.edtKType = base.GetControl<XWSelectorEdit>("edtKType");
            this.edtSummary = base.GetControl<XWSelectorEdit>("edtSummary");
            this.hbImgBtn2 = base.GetControl<HBlock>("hbImgBtn2");
            this.edtAccount = base.GetControl<XWSelectorEdit>("edtAccount");
            this.edtAccountTotal = base.GetControl<NumberEdit>("edtAccountTotal");
            this.dtpGatheringDate = base.GetControl<DateEdit>("dtpGatheringDate");
            this.lbArAp = base.GetControl<TextEdit>("lbArAp");
            this.blkUserDefined = base.GetControl<VBlock>("blkUserDefined");
            this.edtUserDefined01 = base.GetControl<SelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = base.GetControl<SelectorEdit>("edtUserDefined02");
            this.edtUserDefined03 = base.GetControl<SelectorEdit>("edtUserDefined03");
            this.edtUserDefined04 = base.GetControl<SelectorEdit>("edtUserDefined04");
            this.edtUserDefined05 = base.GetControl<SelectorEdit>("edtUserDefined05");
            this.edtUserDefined06 = base.GetControl<SelectorEdit>("edtUserDefined06");
            this.edtUserDefined07 = base.GetControl<SelectorEdit>("edtUserDefined07");
            this.edtUserDefined08 = base.GetControl<SelectorEdit>("edtUserDefined08");
            this.edtUserDefined09 = base.GetControl<SelectorEdit>("edtUserDefined09");
            this.edtUserDefined10 = base.GetControl<SelectorEdit>("edtUserDefined10");
            this.edtUserDefined11 = base.GetControl<DateEdit>("edtUserDefined11");
            this.edtUserDefined12 = base.GetControl<DateEdit>("edtUserDefined12");
            this.edtUserDefined13 = base.GetControl<DateEdit>("edtUserDefined13");
            this.edtUserDefined14 = base.GetControl<NumberEdit>("edtUserDefined14");
            this.edtUserDefined15 = base.GetControl<NumberEdit>("edtUserDefined15");
            this.edtUserDefined16 = base.GetControl<NumberEdit>("edtUserDefined16");
            this.MainGrid = base.GetControl<CMXWGrid>("MainGrid");
            this.imgBtnSerialNo = base.GetControl<CMImageButton>("imgBtnSerialNo");
            this.imgBtnSerialNoAdd = base.GetControl<CMImageButton>("imgBtnSerialNoAdd");
            this.SerialGrid = base.GetControl<CMXWGrid>("SerialGrid");
            // The explicit cast throws InvalidCastException if Action is of another type. Every
            // handler below is bound to this one instance, so Action must already be set when this
            // method runs.
            BillBuyAction form = ((BillBuyAction)(this.Action));
            // Closing passes CancelEventArgs, so DoFormCloseing can set Cancel to keep the form
            // open.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(form.DoFormCloseing);
            this.Loading += new System.EventHandler(form.DoFormLoading);
            this.Loaded += new System.EventHandler(form.DoFormLoaded);
            this.btnNew.Click += new System.EventHandler(form.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(form.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(form.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(form.DobtnDeleteClick);
            // btnSave and meSaveBill both call DobtnSaveClick, so that one handler serves both
            // ways of saving. Draft saving is kept apart in the next line.
            this.btnSave.Click += new System.EventHandler(form.DobtnSaveClick);
            this.meSaveBill.Click += new System.EventHandler(form.DobtnSaveClick);
            this.meSaveToDraft.Click += new System.EventHandler(form.DobtnSaveAsClick);
            // Audit follows the same pattern: btnAuditing and meAuditBill both call DobtnAuditing.
            this.btnAuditing.Click += new System.EventHandler(form.DobtnAuditing);
            this.meAuditBill.Click += new System.EventHandler(form.DobtnAuditing);
            this.meUnAuditBill.Click += new System.EventHandler(form.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(form.DobtnReAuditing);
            this.btnLoadFromOther.Click += new System.EventHandler(form.DobtnLoadFromOtherClick);
            this.btnSerialNo.Click += new System.EventHandler(form.DobtnSerialNoClick);
            // Each item that builds another bill has its own handler. pmiToBillPayMent is bound to
            // DopmiBillPayMentClick.
            this.pmiToBillBuyBack.Click += new System.EventHandler(form.DopmiToBillBuyBackClick);
            this.pmiToBillInvoice.Click += new System.EventHandler(form.DopmiToBillInvoiceClick);
            this.pmiToBillPayMent.Click += new System.EventHandler(form.DopmiBillPayMentClick);
            this.pmiToFactStockInLib.Click += new System.EventHandler(form.DopmiToFactStockInLibClick);
            this.pmiToFactStockOutLib.Click += new System.EventHandler(form.DopmiToFactStockOutLibClick);
            this.meAccount.Click += new System.EventHandler(form.DobtnAccountClick);
            this.meLoadTemplate.Click += new System.EventHandler(form.DobtnLoadTemplateClick);
            this.meRPProcess.Click += new System.EventHandler(form.DobtnRPProcessClick);
            this.meViewVoucher.Click += new System.EventHandler(form.DobtnViewVoucherClick);
            this.btnClose.Click += new System.EventHandler(form.DobtnCloseClick);
            // DoDataChange receives Change from the header editors, the sixteen user-defined
            // fields and MainGrid. Any logic in it that depends on which control changed must
            // check the sender argument.
            this.edtBillDate.Change += new System.EventHandler(form.DoDataChange);
            this.edtBillDate.LostFocus += new System.EventHandler(form.DoBillDateLostFocus);
            this.edtBillNumber.Change += new System.EventHandler(form.DoDataChange);
            this.edtBillNumber.ButtonClick += new System.EventHandler(form.DoedtBillNumberClick);
            this.edtBType.Change += new System.EventHandler(form.DoDataChange);
            // Selectors take typed arguments: SelectorInit passes SelectorInitEventArgs and
            // SelectorSelected passes SelectorSelectedEventArgs.
            this.edtBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(form.DoBtypeSelectorInit);
            this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(form.DoBTypeSelected);
            this.edtSettleBType.Change += new System.EventHandler(form.DoDataChange);
            this.edtSettleBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(form.DoSettleBtypeSelectorInit);
            this.edtSettleBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(form.DoSettleBTypeSelected);
            this.edtEType.Change += new System.EventHandler(form.DoDataChange);
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(form.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(form.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(form.DoDTypeSelected);
            this.edtMType.Change += new System.EventHandler(form.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(form.DoMTypeSelected);
            this.edtKType.Change += new System.EventHandler(form.DoDataChange);
            this.edtKType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(form.DoKTypeSelected);
            // DoSummaryKeyDown receives System.Windows.Input.KeyEventArgs, unlike the plain
            // EventHandler used by most other editor events.
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(form.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(form.DoDataChange);
            this.edtAccount.Change += new System.EventHandler(form.DoDataChange);
            this.edtAccount.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(form.DoAccountSelected);
            this.edtAccount.LostFocus += new System.EventHandler(form.DoAccountLostFocus);
            this.edtAccountTotal.Change += new System.EventHandler(form.DoDataChange);
            this.edtAccountTotal.LostFocus += new System.EventHandler(form.DoAccountTotalLostFocus);
            this.dtpGatheringDate.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined01.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined02.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined03.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined04.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined05.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined06.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined07.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined08.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined09.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined10.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined11.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined12.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined13.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined14.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined15.Change += new System.EventHandler(form.DoDataChange);
            this.edtUserDefined16.Change += new System.EventHandler(form.DoDataChange);
            // CellBeginEdit and ContextMenu pass grid-specific argument types. Change uses the
            // same plain EventHandler as the editors.
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(form.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(form.DoDataChange);
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(form.DoContextMenu);
        }
    }
}
