/*
 * Connects the sales return bill screen to its action. InitializeAction first looks up each
 * control it names into a field of the same name and type. It then casts the form's Action to
 * BillSaleBackAction and subscribes that one instance's methods to form, toolbar, menu, header and
 * grid events. All lookups come before the cast and the subscriptions, because each +=
 * dereferences a field that must already hold its control. The single action instance is the only
 * shared state: every handler subscribed here is one of its methods, and many controls feed the
 * same method, chiefly DoDataChange. Several fetched controls get no event here, such as the print
 * pair, the serial image buttons, the menu buttons themselves and the status labels.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.SaleManage.Bills
{
    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeClient.SaleManage.Bills;
    
    
    /// <summary>
    /// Code-behind for the sales return bill form: it fetches each named control from the layout
    /// and routes its events to BillSaleBackAction, which holds all the behaviour.
    /// </summary>
    public class BillSaleBackForm : Galbenia.Windows.Controls.Form
    {
        
        /// <summary>
        /// Toolbar buttons follow; each field is filled by InitializeAction from the layout control
        /// of the same name, so renaming one means renaming it in the layout too.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        
        /// <summary>
        /// Dropdown under the save button; its two items split saving the bill from saving it as a
        /// draft.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
        
        internal Galbenia.Windows.Controls.MenuItem meSaveBill;
        
        internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;
        
        /// <summary>
        /// Dropdown under the audit button; audit, unaudit and reaudit each go to a separate
        /// handler.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
        
        internal Galbenia.Windows.Controls.MenuItem meAuditBill;
        
        /// <summary>
        /// Unaudit and reaudit have no toolbar button of their own, so among the controls wired
        /// here these two menu items are the only way to reach DobtnUnAuditing and DobtnReAuditing.
        /// </summary>
        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
        
        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnLoadFromOther;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSerialNo;
        
        /// <summary>
        /// Menu buttons open a popup; only the items wired below have click handlers here.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnBuildBill;
        
        /// <summary>
        /// The popup gets no handler of its own; the three items below each go to a different
        /// handler, so adding a fourth build target means fetching its item and subscribing it as
        /// well.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
        
        internal Galbenia.Windows.Controls.MenuItem pmiToBillInvoice;
        
        internal Galbenia.Windows.Controls.MenuItem pmiToFactStockInLib;
        
        internal Galbenia.Windows.Controls.MenuItem pmiToFactStockOutLib;
        
        /// <summary>
        /// No item of the copy menu is fetched or wired in this file.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnCopyBill;
        
        internal Galbenia.Windows.Controls.PopupMenu pmCopyBill;
        
        /// <summary>
        /// Only meAccount is fetched from this menu, and its click runs DobtnAccountClick; any
        /// other item in pmOperation stays without a handler from this class.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnOperation;
        
        internal Galbenia.Windows.Controls.PopupMenu pmOperation;
        
        internal Galbenia.Windows.Controls.MenuItem meAccount;
        
        /// <summary>
        /// Of the view menu, only the settlement process and voucher items get handlers here; the
        /// previous and next bill items are fetched but not wired.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
        
        internal Galbenia.Windows.Controls.PopupMenu pmView;
        
        internal Galbenia.Windows.Controls.MenuItem meRPProcess;
        
        internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
        
        internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
        
        internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
        
        /// <summary>
        /// Fetched but not wired here.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;
        
        /// <summary>
        /// No item of pmIntfBillMenu is fetched, so nothing inside this popup can be subscribed
        /// here as the code stands.
        /// </summary>
        internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
        
        /// <summary>
        /// Neither btnPrint nor printAction gets any subscription in InitializeAction; they are
        /// only looked up and stored.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        /// <summary>
        /// From LbTitle down to lbAuditor, only edtBillDate and edtBillNumber get handlers; the
        /// title, both images, the checkbox and both labels are fetched and nothing more.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
        
        internal Galbenia.Windows.Controls.Image imgAudit;
        
        internal Galbenia.Windows.Controls.Image imgBillMark;
        
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        
        internal Galbenia.Windows.Controls.Label lbPrintCount;
        
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        
        /// <summary>
        /// The field's built-in button raises ButtonClick, handled by DoedtBillNumberClick, apart
        /// from edits to its text, which go only to DoDataChange.
        /// </summary>
        internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
        
        internal Galbenia.Windows.Controls.Label lbAuditor;
        
        /// <summary>
        /// Header pickers; each one marks the bill as changed and most also run their own selection
        /// handler.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        
        /// <summary>
        /// Its init and selected handlers are separate methods from edtBType's, so changing how one
        /// partner picker filters or applies a choice does not touch the other.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSettleBType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        
        /// <summary>
        /// Layout blocks with no events; they are fetched like the other controls but nothing below
        /// subscribes to them.
        /// </summary>
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtKType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        
        /// <summary>
        /// Of the eight XWSelectorEdit pickers it is the only one without a SelectorSelected
        /// handler, and the only one with a KeyDown handler.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        
        internal Galbenia.Windows.Controls.HBlock hbImgBtn2;
        
        /// <summary>
        /// The only picker with both SelectorSelected and LostFocus handlers, so a choice from the
        /// list and leaving the field after typing each reach the action by a different method.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAccount;
        
        internal Galbenia.Windows.Controls.NumberEdit edtAccountTotal;
        
        internal Galbenia.Windows.Controls.DateEdit dtpGatheringDate;
        
        /// <summary>
        /// A TextEdit with no handler here, so changes to it never call DoDataChange from this
        /// class.
        /// </summary>
        internal Galbenia.Windows.Controls.TextEdit lbArAp;
        
        /// <summary>
        /// Container for sixteen user-defined header fields: ten selectors, then three dates and
        /// three numbers.
        /// </summary>
        internal Galbenia.Windows.Controls.VBlock blkUserDefined;
        
        /// <summary>
        /// Fields 01 to 10 are SelectorEdit, not the XWSelectorEdit used by the header pickers, and
        /// each gets nothing but a Change handler.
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
        /// Line grid of the bill; the serial number grid below it is fetched but gets no events
        /// here.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
        
        /// <summary>
        /// Neither serial image button gets a Click handler here; the toolbar btnSerialNo is the
        /// serial number control that is wired.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNo;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNoAdd;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid SerialGrid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Each call looks a control up by its layout name and type; in every call below the
            // string and the field name are identical, so a search for either finds both.
            this.btnNew = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnCancel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            // A popup and each of its items are fetched as separate controls, because a click can
            // only be subscribed on an item held in its own field.
            this.pmSaveBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");
            this.meSaveBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");
            this.meSaveToDraft = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
            this.btnAuditing = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuditing");
            this.pmAuditBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
            this.meAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
            this.meUnAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
            this.meReAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
            this.btnLoadFromOther = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnLoadFromOther");
            this.btnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSerialNo");
            this.btnBuildBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnBuildBill");
            this.pmnBuildBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
            this.pmiToBillInvoice = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillInvoice");
            this.pmiToFactStockInLib = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockInLib");
            this.pmiToFactStockOutLib = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockOutLib");
            this.btnCopyBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnCopyBill");
            this.pmCopyBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmCopyBill");
            this.btnOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnOperation");
            this.pmOperation = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmOperation");
            this.meAccount = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meAccount");
            this.btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meRPProcess = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meRPProcess");
            this.meViewVoucher = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
            this.meViewPrevBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
            this.meViewNextBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
            this.btnIntfCommon = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.LbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
            this.imgAudit = this.GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
            this.imgBillMark = this.GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
            this.ckbShowPopTip = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
            this.lbPrintCount = this.GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
            this.edtBillDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
            this.edtBillNumber = this.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
            this.lbAuditor = this.GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
            this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtSettleBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSettleBType");
            this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtKType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
            this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.hbImgBtn2 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn2");
            this.edtAccount = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAccount");
            this.edtAccountTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtAccountTotal");
            this.dtpGatheringDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("dtpGatheringDate");
            this.lbArAp = this.GetControl<Galbenia.Windows.Controls.TextEdit>("lbArAp");
            // The container's sixteen children are fetched one by one because each needs its own
            // Change subscription below; the container itself gets none.
            this.blkUserDefined = this.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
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
            // MainGrid's three subscriptions at the end of this method (CellBeginEdit, Change and
            // ContextMenu) are its only handlers.
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            this.imgBtnSerialNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNo");
            this.imgBtnSerialNoAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNoAdd");
            // This is the last lookup; if GetControl returned null for any name, the += on that
            // field below would throw NullReferenceException and stop the rest of the wiring.
            this.SerialGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("SerialGrid");
            // The cast throws if the form's Action is not a BillSaleBackAction, so this form only
            // works when paired with that action.
            BillSaleBackAction action = ((BillSaleBackAction)(this.Action));
            // Closing takes CancelEventArgs, so the action can stop the form from closing, for
            // example while there are unsaved changes.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            // Loading and Loaded go to different methods; when each fires is up to the form, not
            // to the order of these two lines.
            this.Loading += new System.EventHandler(action.DoFormLoading);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // Each CMToolButton gets exactly one Click handler, while the CMToolMenuButton fields
            // (build, copy, operation, view and interface) get none.
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            // The save button and the save menu item share one handler, so both paths save the
            // same way; only the draft item differs.
            this.meSaveBill.Click += new System.EventHandler(action.DobtnSaveClick);
            // DobtnSaveAsClick is subscribed only here, so the draft item is the sole control that
            // triggers it.
            this.meSaveToDraft.Click += new System.EventHandler(action.DobtnSaveAsClick);
            this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
            // The audit button and the audit menu item share one handler.
            this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
            this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
            this.btnLoadFromOther.Click += new System.EventHandler(action.DobtnLoadFromOtherClick);
            this.btnSerialNo.Click += new System.EventHandler(action.DobtnSerialNoClick);
            // The three build items each go to a different handler, so the invoice, stock-in and
            // stock-out paths can change independently.
            this.pmiToBillInvoice.Click += new System.EventHandler(action.DopmiToBillInvoiceClick);
            this.pmiToFactStockInLib.Click += new System.EventHandler(action.DopmiToFactStockInLibClick);
            this.pmiToFactStockOutLib.Click += new System.EventHandler(action.DopmiToFactStockOutLibClick);
            this.meAccount.Click += new System.EventHandler(action.DobtnAccountClick);
            this.meRPProcess.Click += new System.EventHandler(action.DobtnRPProcessClick);
            this.meViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
            // The close button has its own handler, separate from DoFormCloseing on the form's
            // Closing event subscribed above.
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            // Change on the date, number, pickers, totals, user fields and grid all feed
            // DoDataChange, which gives one place to track unsaved edits; a new editable field
            // needs the same hookup or its edits go unnoticed.
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            // LostFocus runs when the user leaves the field, not on every keystroke, so checks
            // that need a complete date or total belong here.
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            // Typed changes to the bill number only reach DoDataChange; the lookup behind the
            // button is handled on the next line.
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            this.edtBType.Change += new System.EventHandler(action.DoDataChange);
            // SelectorInit runs before the picker opens and SelectorSelected after a choice; only
            // the two partner pickers get an init handler.
            this.edtBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoBtypeSelectorInit);
            // Both Change and SelectorSelected are wired on this picker, so DoBTypeSelected and
            // DoDataChange should not depend on running in a particular order unless the control's
            // event order is known.
            this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoBTypeSelected);
            this.edtSettleBType.Change += new System.EventHandler(action.DoDataChange);
            this.edtSettleBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoSettleBtypeSelectorInit);
            this.edtSettleBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSettleBTypeSelected);
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            // edtEType, edtDType, edtKType and edtMType each pair DoDataChange with a Selected
            // handler of their own and have no init handler.
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtKType.Change += new System.EventHandler(action.DoDataChange);
            this.edtKType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoKTypeSelected);
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
            // KeyDown is subscribed before Change on the summary field.
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
            this.edtAccount.Change += new System.EventHandler(action.DoDataChange);
            this.edtAccount.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoAccountSelected);
            // LostFocus here catches a value left in the field without a pick from the list, which
            // SelectorSelected would not report.
            this.edtAccount.LostFocus += new System.EventHandler(action.DoAccountLostFocus);
            this.edtAccountTotal.Change += new System.EventHandler(action.DoDataChange);
            this.edtAccountTotal.LostFocus += new System.EventHandler(action.DoAccountTotalLostFocus);
            // The gathering date gets only DoDataChange, with no LostFocus handler, unlike the
            // bill date.
            this.dtpGatheringDate.Change += new System.EventHandler(action.DoDataChange);
            // All sixteen user-defined fields share DoDataChange and have no other handler here,
            // so under the usual EventHandler pattern the sender argument is what tells them
            // apart.
            this.edtUserDefined01.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined02.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined03.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined04.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined05.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined06.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined07.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined08.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined09.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined10.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined11.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined12.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined13.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined14.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined15.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined16.Change += new System.EventHandler(action.DoDataChange);
            // CellBeginEdit can be used to reject editing a cell before the editor opens.
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            // ContextMenu is an event on this grid, raised with DataGridContextMenuEventArgs and
            // handled by DoContextMenu.
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
        }
    }
}
#pragma warning restore 1591
