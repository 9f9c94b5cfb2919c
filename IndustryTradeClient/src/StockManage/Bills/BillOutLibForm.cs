/*
 * Binds the controls of a stock bill form to typed fields and routes their events to handlers on a
 * BillOutLibAction. InitializeAction first fetches every control by its string name. It then casts
 * the form's Action and subscribes that object's methods to the form's Closing, Loading and Loaded
 * events, to toolbar buttons and menu items, to the header and user-defined editors, and to the
 * main grid. The handlers hold the behaviour; this class only wires them, and the lookups must run
 * before the subscriptions because every field is null until assigned. Most editors share the
 * DoDataChange handler, and save and audit each have a toolbar button and a menu item routed to
 * the same method.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System.ComponentModel;
using System.Windows.Controls;


namespace IndustryTradeClient.StockManage.Bills
{
	/// <summary>
	/// The fields are internal, so any type in the same assembly can read or replace these control
	/// references after InitializeAction has set them.
	/// </summary>
	public class BillOutLibForm : Galbenia.Windows.Controls.Form
	{
		/// <summary>
		/// Toolbar buttons for the bill's edit cycle. InitializeAction routes each Click to its own
		/// handler on the action.
		/// </summary>
		internal CMToolButton btnNew;
		internal CMToolButton btnModify;
		internal CMToolButton btnCancel;
		internal CMToolButton btnDelete;
		internal CMToolButton btnSave;
		/// <summary>
		/// The save popup offers two paths. meSaveBill goes to the same DobtnSaveClick as btnSave,
		/// while meSaveToDraft goes to DobtnSaveAsClick.
		/// </summary>
		internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
		internal Galbenia.Windows.Controls.MenuItem meSaveBill;
		internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
		internal CMToolButton btnAuditing;
		/// <summary>
		/// meAuditBill shares DobtnAuditing with btnAuditing. The un-audit and re-audit items each
		/// have their own handler.
		/// </summary>
		internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
		internal Galbenia.Windows.Controls.MenuItem meAuditBill;
		internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
		internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
		internal CMToolButton btnSerialNo;
		/// <summary>
		/// The menu buttons btnBuildBill, btnCopyBill, btnOperation, btnView and btnIntfCommon get
		/// no subscriptions in this class, and neither do their popups. Only pmiToFactStockInLib,
		/// pmiToFactStockOutLib, meLoadTemplate and meViewVoucher get Click handlers.
		/// meViewPrevBill and meViewNextBill are looked up but not subscribed here.
		/// </summary>
		internal CMToolMenuButton btnBuildBill;
		internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
		internal Galbenia.Windows.Controls.MenuItem pmiToFactStockInLib;
		internal Galbenia.Windows.Controls.MenuItem pmiToFactStockOutLib;
		internal CMToolMenuButton btnCopyBill;
		internal Galbenia.Windows.Controls.PopupMenu pmCopyBill;
		internal CMToolMenuButton btnOperation;
		internal Galbenia.Windows.Controls.PopupMenu pmOperation;
		internal Galbenia.Windows.Controls.MenuItem meLoadTemplate;
		internal CMToolMenuButton btnView;
		internal Galbenia.Windows.Controls.PopupMenu pmView;
		internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
		internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
		internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
		internal CMToolMenuButton btnIntfCommon;
		internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
		/// <summary>
		/// btnPrint and printAction are bound but no handler is attached to them in
		/// InitializeAction.
		/// </summary>
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnClose;
		/// <summary>
		/// The title, images and labels down to lbAuditor are fetched so the form can be read
		/// through them. None of them is subscribed here.
		/// </summary>
		internal CMTitleLable LbTitle;
		internal Galbenia.Windows.Controls.Image imgAudit;
		internal Galbenia.Windows.Controls.Image imgBillMark;
		internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
		internal Galbenia.Windows.Controls.Label lbPrintCount;
		/// <summary>
		/// Header editors. Each one raises Change into the shared DoDataChange, and several add a
		/// second, more specific event below.
		/// </summary>
		internal Galbenia.Windows.Controls.DateEdit edtBillDate;
		internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
		internal Galbenia.Windows.Controls.Label lbAuditor;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtOType;
		internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtKType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
		internal Galbenia.Windows.Controls.VBlock blkUserDefined;
		/// <summary>
		/// The sixteen user-defined editors come in three kinds: 01–10 are SelectorEdit, 11–13
		/// DateEdit and 14–16 NumberEdit. The type argument in each GetControl call must match the
		/// field's declared type, or the assignment fails to compile.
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
		/// MainGrid is the only grid given handlers: CellBeginEdit, Change and ContextMenu.
		/// </summary>
		internal CMXWGrid MainGrid;
		internal CMImageButton imgBtnSerialNo;
		internal CMImageButton imgBtnSerialNoAdd;
		/// <summary>
		/// SerialGrid, imgBtnSerialNo, imgBtnSerialNoAdd, hbImgBtn1 and blkUserDefined are bound
		/// but get no subscriptions in this class.
		/// </summary>
		internal CMXWGrid SerialGrid;
		/// <summary>
		/// ckSetCost is subscribed to both Click and Change, so a click that also raises Change
		/// runs both handlers.
		/// </summary>
		internal Galbenia.Windows.Controls.CheckBox ckSetCost;

		/// <summary>
		/// Only the base constructor runs here. All control lookup and event wiring waits for
		/// InitializeAction, and until then every field is null.
		/// </summary>
		public BillOutLibForm()
			: base()
		{
		}
		
		/// <summary>
		/// Runs in two phases: first every control reference is fetched, then handlers from one
		/// action object are attached. Any new control must be fetched in the first phase before it
		/// is subscribed in the second.
		/// </summary>
		protected override void InitializeAction()
		{
			// If a lookup leaves a field null, the matching += further down throws a
			// NullReferenceException when InitializeAction runs. That only affects fields that are
			// later subscribed.
			this.btnNew = base.GetControl<CMToolButton>("btnNew");
			this.btnModify = base.GetControl<CMToolButton>("btnModify");
			this.btnCancel = base.GetControl<CMToolButton>("btnCancel");
			this.btnDelete = base.GetControl<CMToolButton>("btnDelete");
			this.btnSave = base.GetControl<CMToolButton>("btnSave");
			this.pmSaveBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");
			this.meSaveBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");
			this.meSaveToDraft = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
			this.btnAuditing = base.GetControl<CMToolButton>("btnAuditing");
			this.pmAuditBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
			this.meAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
			this.meUnAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
			this.meReAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
			this.btnSerialNo = base.GetControl<CMToolButton>("btnSerialNo");
			this.btnBuildBill = base.GetControl<CMToolMenuButton>("btnBuildBill");
			this.pmnBuildBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
			this.pmiToFactStockInLib = base.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockInLib");
			this.pmiToFactStockOutLib = base.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockOutLib");
			this.btnCopyBill = base.GetControl<CMToolMenuButton>("btnCopyBill");
			this.pmCopyBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmCopyBill");
			this.btnOperation = base.GetControl<CMToolMenuButton>("btnOperation");
			this.pmOperation = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmOperation");
			this.meLoadTemplate = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meLoadTemplate");
			this.btnView = base.GetControl<CMToolMenuButton>("btnView");
			this.pmView = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
			this.meViewVoucher = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
			this.meViewPrevBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
			this.meViewNextBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
			this.btnIntfCommon = base.GetControl<CMToolMenuButton>("btnIntfCommon");
			this.pmIntfBillMenu = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
			this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.LbTitle = base.GetControl<CMTitleLable>("LbTitle");
			this.imgAudit = base.GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
			this.imgBillMark = base.GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
			this.ckbShowPopTip = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
			this.lbPrintCount = base.GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
			this.edtBillDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
			this.edtBillNumber = base.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
			this.lbAuditor = base.GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
			this.edtBType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
			this.edtEType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
			this.edtDType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
			this.edtOType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtOType");
			this.hbImgBtn1 = base.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
			this.edtKType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
			this.edtMType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
			this.edtSummary = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
			this.blkUserDefined = base.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
			this.edtUserDefined01 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined01");
			this.edtUserDefined02 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined02");
			this.edtUserDefined03 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined03");
			this.edtUserDefined04 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined04");
			this.edtUserDefined05 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined05");
			this.edtUserDefined06 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined06");
			this.edtUserDefined07 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined07");
			this.edtUserDefined08 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined08");
			this.edtUserDefined09 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined09");
			this.edtUserDefined10 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined10");
			this.edtUserDefined11 = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined11");
			this.edtUserDefined12 = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined12");
			this.edtUserDefined13 = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined13");
			this.edtUserDefined14 = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined14");
			this.edtUserDefined15 = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined15");
			this.edtUserDefined16 = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined16");
			this.MainGrid = base.GetControl<CMXWGrid>("MainGrid");
			this.imgBtnSerialNo = base.GetControl<CMImageButton>("imgBtnSerialNo");
			this.imgBtnSerialNoAdd = base.GetControl<CMImageButton>("imgBtnSerialNoAdd");
			this.SerialGrid = base.GetControl<CMXWGrid>("SerialGrid");
			this.ckSetCost = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ckSetCost");
			
			// The cast throws an InvalidCastException if Action holds any other type. Every
			// handler below is bound to this single instance, so all events on the form reach the
			// same action object.
			BillOutLibAction thisAction = (BillOutLibAction)this.Action;
			// Closing carries CancelEventArgs, whose Cancel flag lets DoFormCloseing ask for the
			// close to be stopped.
			this.Closing += new EventHandler<CancelEventArgs>(thisAction.DoFormCloseing);
			// Loading and Loaded are plain EventHandler events. A handler added after an event has
			// already been raised does not see that raise.
			this.Loading += new EventHandler(thisAction.DoFormLoading);
			this.Loaded += new EventHandler(thisAction.DoFormLoaded);
			this.btnNew.Click += new EventHandler(thisAction.DobtnNewClick);
			this.btnModify.Click += new EventHandler(thisAction.DobtnModifyClick);
			this.btnCancel.Click += new EventHandler(thisAction.DobtnCancelClick);
			this.btnDelete.Click += new EventHandler(thisAction.DobtnDeleteClick);
			this.btnSave.Click += new EventHandler(thisAction.DobtnSaveClick);
			// The menu save and the toolbar save call the same method, so a change to
			// DobtnSaveClick affects both entry points.
			this.meSaveBill.Click += new EventHandler(thisAction.DobtnSaveClick);
			this.meSaveToDraft.Click += new EventHandler(thisAction.DobtnSaveAsClick);
			this.btnAuditing.Click += new EventHandler(thisAction.DobtnAuditing);
			// Like save, audit has two entry points that share one handler.
			this.meAuditBill.Click += new EventHandler(thisAction.DobtnAuditing);
			this.meUnAuditBill.Click += new EventHandler(thisAction.DobtnUnAuditing);
			this.meReAuditBill.Click += new EventHandler(thisAction.DobtnReAuditing);
			this.btnSerialNo.Click += new EventHandler(thisAction.DobtnSerialNoClick);
			this.pmiToFactStockInLib.Click += new EventHandler(thisAction.DopmiToFactStockInLibClick);
			this.pmiToFactStockOutLib.Click += new EventHandler(thisAction.DopmiToFactStockOutLibClick);
			this.meLoadTemplate.Click += new EventHandler(thisAction.DobtnLoadTemplateClick);
			this.meViewVoucher.Click += new EventHandler(thisAction.DobtnViewVoucherClick);
			this.btnClose.Click += new EventHandler(thisAction.DobtnCloseClick);
			this.edtBillDate.Change += new EventHandler(thisAction.DoDataChange);
			// The bill date has a LostFocus handler as well as Change. Typing fires DoDataChange
			// on each edit, and DoBillDateLostFocus fires when focus leaves the editor.
			this.edtBillDate.LostFocus += new EventHandler(thisAction.DoBillDateLostFocus);
			this.edtBillNumber.Change += new EventHandler(thisAction.DoDataChange);
			// ButtonClick comes from the button part of the bill number editor and is separate
			// from its Change.
			this.edtBillNumber.ButtonClick += new EventHandler(thisAction.DoedtBillNumberClick);
			this.edtBType.Change += new EventHandler(thisAction.DoDataChange);
			// The selector editors raise SelectorSelected with SelectorSelectedEventArgs.
			// edtBType, edtEType and edtDType each have their own handler for it.
			this.edtBType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(thisAction.DoBTypeSelected);
			this.edtEType.Change += new EventHandler(thisAction.DoDataChange);
			this.edtEType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(thisAction.DoETypeSelected);
			this.edtDType.Change += new EventHandler(thisAction.DoDataChange);
			this.edtDType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(thisAction.DoDTypeSelected);
			// edtOType is subscribed only to Change here, unlike its three neighbours, which also
			// get SelectorSelected handlers.
			this.edtOType.Change += new EventHandler(thisAction.DoDataChange);
			
			this.edtKType.Change += new EventHandler(thisAction.DoDataChange);
			// edtKType and edtMType follow the same pattern of Change plus a SelectorSelected
			// handler.
			this.edtKType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(thisAction.DoKTypeSelected);
			this.edtMType.Change += new EventHandler(thisAction.DoDataChange);
			this.edtMType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(thisAction.DoMTypeSelected);
			// edtSummary handles KeyDown with KeyEventArgs instead of a selection event, alongside
			// its Change.
			this.edtSummary.KeyDown += new EventHandler<KeyEventArgs>(thisAction.DoSummaryKeyDown);
			this.edtSummary.Change += new EventHandler(thisAction.DoDataChange);
			// DoDataChange is shared by SelectorEdit, DateEdit, NumberEdit, XWSelectorEdit,
			// ButtonEdit, grid and check box senders. It therefore cannot rely on the sender being
			// any single control type.
			this.edtUserDefined01.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined02.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined03.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined04.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined05.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined06.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined07.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined08.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined09.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined10.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined11.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined12.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined13.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined14.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined15.Change += new EventHandler(thisAction.DoDataChange);
			this.edtUserDefined16.Change += new EventHandler(thisAction.DoDataChange);
			// CellBeginEdit and ContextMenu pass grid-specific event args to the action. The
			// grid's Change joins the shared DoDataChange like the editors.
			this.MainGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(thisAction.DoCellBeginEdit);
			this.MainGrid.Change += new EventHandler(thisAction.DoDataChange);
			this.MainGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(thisAction.DoContextMenu);
			// ckSetCost routes Click to DoSetCostClick and Change to the shared DoDataChange.
			this.ckSetCost.Click += new EventHandler(thisAction.DoSetCostClick);
			this.ckSetCost.Change += new EventHandler(thisAction.DoDataChange);
		}
	}
}
