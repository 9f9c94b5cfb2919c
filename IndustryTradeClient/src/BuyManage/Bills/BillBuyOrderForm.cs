/*
 * Fills typed fields with the purchase order layout's controls, looked up by name, then hands
 * every user action to a BillBuyOrderAction. InitializeAction does this in two phases: it fetches
 * all controls into the fields first, then casts the form's Action and subscribes the action's
 * methods to form lifecycle events, toolbar buttons, menu items, header editors, the user-defined
 * fields and the grid. The fields are internal, so other types in the same assembly can reach the
 * bound controls. The action shares no state with the form here beyond the event subscriptions.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows.Browser;
namespace IndustryTradeClient.BuyManage.Bills
{
	/// <summary>
	/// Binds the named controls of the purchase order layout to fields and routes their events to a
	/// BillBuyOrderAction. The form itself holds no logic; every handler lives on the action.
	/// </summary>
	public class BillBuyOrderForm : Galbenia.Windows.Controls.Form {
		/// <summary>
		/// The five toolbar buttons from btnNew to btnSave are each subscribed to a click handler
		/// in InitializeAction.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
		/// <summary>
		/// The save popup menu is bound but gets no handler of its own. Only its two items,
		/// meSaveBill and meSaveToDraft, are subscribed.
		/// </summary>
		internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
		internal Galbenia.Windows.Controls.MenuItem meSaveBill;
		internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;
		/// <summary>
		/// As with the save menu, only the three audit items are wired. The popup menu itself has
		/// no subscription.
		/// </summary>
		internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
		internal Galbenia.Windows.Controls.MenuItem meAuditBill;
		internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
		internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnLoadFromOther;
		/// <summary>
		/// btnBuildBill and pmnBuildBill are bound without handlers. Each of the three items
		/// beneath them has its own click handler.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnBuildBill;
		internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
		internal Galbenia.Windows.Controls.MenuItem pmiToBillInStock;
		internal Galbenia.Windows.Controls.MenuItem pmiToBillBuy;
		internal Galbenia.Windows.Controls.MenuItem pmiToBillBuySendCheck;
		/// <summary>
		/// The copy button and its popup are fetched, but InitializeAction attaches nothing to
		/// them.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnCopyBill;
		internal Galbenia.Windows.Controls.PopupMenu pmCopyBill;
		/// <summary>
		/// Of the operation menu, only its three items meLoadTemplate, meForceClose and
		/// meSubscription get handlers. The btnOperation button does not.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnOperation;
		internal Galbenia.Windows.Controls.PopupMenu pmOperation;
		internal Galbenia.Windows.Controls.MenuItem meLoadTemplate;
		internal Galbenia.Windows.Controls.MenuItem meForceClose;
		internal Galbenia.Windows.Controls.MenuItem meSubscription;
		/// <summary>
		/// The view menu and its previous and next items are bound, but InitializeAction subscribes
		/// none of them.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
		internal Galbenia.Windows.Controls.PopupMenu pmView;
		internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
		internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;
		internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
		/// <summary>
		/// btnPrint and printAction are fetched as controls, and neither is subscribed to anything
		/// in InitializeAction.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		/// <summary>
		/// The title, the two images, the pop-tip check box and the print count and auditor labels
		/// are bound without event handlers.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
		internal Galbenia.Windows.Controls.Image imgAudit;
		internal Galbenia.Windows.Controls.Image imgBillMark;
		internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
		internal Galbenia.Windows.Controls.Label lbPrintCount;
		internal Galbenia.Windows.Controls.DateEdit edtBillDate;
		internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
		internal Grasp.IndustryTrade.Controls.CMControls.CMCheckBox chkQMCheck;
		internal Galbenia.Windows.Controls.Label lbAuditor;
		/// <summary>
		/// The EType, DType, KType and MType selectors share a pattern with BType: each gets Change
		/// plus its own SelectorSelected handler. Only BType also gets SelectorInit.
		/// </summary>
		internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
		internal Galbenia.Windows.Controls.DateEdit dtpGatheringDate;
		/// <summary>
		/// hbImgBtn1 is bound without any event subscription.
		/// </summary>
		internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtKType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
		internal Galbenia.Windows.Controls.VBlock blkUserDefined;
		/// <summary>
		/// The sixteen user-defined editors come in three kinds: 01 to 10 are SelectorEdit, 11 to
		/// 13 are DateEdit and 14 to 16 are NumberEdit. All of them feed DoDataChange.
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
		/// MainGrid is the only grid on the form and the last control fetched.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;

		/// <summary>
		/// Each GetControl name must match a control name in the layout. The cast on this.Action
		/// assumes the layout declares BillBuyOrderAction as its action class; any other action
		/// type throws InvalidCastException here.
		/// </summary>
		protected override void InitializeAction() {
			// Each lookup string repeats the field name. Renaming a field in code does not change
			// the string, which must keep following the control name in the layout.
			this.btnNew = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
			this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
			this.btnCancel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
			this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
			this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
			// Popup menus are fetched right after the button that owns them, followed by their
			// menu items.
			this.pmSaveBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");
			this.meSaveBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");
			this.meSaveToDraft = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
			this.btnAuditing = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuditing");
			this.pmAuditBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
			this.meAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
			this.meUnAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
			this.meReAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
			this.btnLoadFromOther = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnLoadFromOther");
			this.btnBuildBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnBuildBill");
			this.pmnBuildBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
			// Each of the three build-bill targets has its own handler on the action, subscribed
			// further down.
			this.pmiToBillInStock = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillInStock");
			this.pmiToBillBuy = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillBuy");
			this.pmiToBillBuySendCheck = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillBuySendCheck");
			this.btnCopyBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnCopyBill");
			this.pmCopyBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmCopyBill");
			this.btnOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnOperation");
			this.pmOperation = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmOperation");
			this.meLoadTemplate = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meLoadTemplate");
			this.meForceClose = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meForceClose");
			this.meSubscription = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meSubscription");
			this.btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
			this.pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
			this.meViewPrevBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
			this.meViewNextBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
			this.btnIntfCommon = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");
			this.pmIntfBillMenu = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
			this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			// printAction is fetched by name like any visual control, so it must be declared in
			// the layout under that name.
			this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
			this.LbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
			this.imgAudit = this.GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
			this.imgBillMark = this.GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
			this.ckbShowPopTip = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
			this.lbPrintCount = this.GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
			this.edtBillDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
			this.edtBillNumber = this.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
			this.chkQMCheck = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCheckBox>("chkQMCheck");
			this.lbAuditor = this.GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
			this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
			this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
			this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
			this.dtpGatheringDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("dtpGatheringDate");
			this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
			this.edtKType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
			this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
			this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
			this.blkUserDefined = this.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
			// The generic argument on each of these calls must agree with the field's declared
			// type. Changing an editor's kind in the layout means changing both the field type and
			// this type argument.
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
			// Once this lookup finishes, every field that the subscriptions below use has been
			// assigned.
			this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
			// Every control is fetched before any handler is attached, so a subscription never
			// runs against a field that is still null.
			BillBuyOrderAction action = (BillBuyOrderAction)this.Action;
			// The form lifecycle events go to the action first, so its close, loading and loaded
			// logic covers the whole screen.
			this.Closing += action.DoFormCloseing;
			// Closing, Loading and Loaded are separate events. The order of these three
			// subscriptions does not change when each handler runs.
			this.Loading += action.DoFormLoading;
			this.Loaded += action.DoFormLoaded;
			// New, modify, cancel and delete each map to one dedicated handler with no shared
			// entry point.
			this.btnNew.Click += action.DobtnNewClick;
			this.btnModify.Click += action.DobtnModifyClick;
			this.btnCancel.Click += action.DobtnCancelClick;
			this.btnDelete.Click += action.DobtnDeleteClick;
			// The toolbar Save button and the "save bill" menu entry share one handler, so both
			// paths save the same way. Only "save to draft" uses a separate handler.
			this.btnSave.Click += action.DobtnSaveClick;
			this.meSaveBill.Click += action.DobtnSaveClick;
			this.meSaveToDraft.Click += action.DobtnSaveAsClick;
			// Audit also has two entry points, the toolbar button and the audit menu item. Unaudit
			// and reaudit each have their own handler.
			this.btnAuditing.Click += action.DobtnAuditing;
			this.meAuditBill.Click += action.DobtnAuditing;
			this.meUnAuditBill.Click += action.DobtnUnAuditing;
			this.meReAuditBill.Click += action.DobtnReAuditing;
			// btnLoadFromOther is a plain button with a single click handler and no menu.
			this.btnLoadFromOther.Click += action.DobtnLoadFromOtherClick;
			this.pmiToBillInStock.Click += action.DopmiToBillInStockClick;
			this.pmiToBillBuy.Click += action.DopmiToBillBuyClick;
			this.pmiToBillBuySendCheck.Click += action.DopmiToBillBuySendCheckClick;
			// The load-template item is routed to DobtnLoadTemplateClick. Force close and
			// subscription each have their own handler as well.
			this.meLoadTemplate.Click += action.DobtnLoadTemplateClick;
			this.meForceClose.Click += action.DobtnForceClose;
			this.meSubscription.Click += action.DobtnSubscription;
			// The close button's click handler is distinct from DoFormCloseing, which is
			// subscribed to the form's Closing event.
			this.btnClose.Click += action.DobtnCloseClick;
			// Nearly every header editor, all sixteen user-defined fields and the grid report
			// edits through the one DoDataChange handler. An editor added to the layout without
			// this wiring does not reach that handler.
			this.edtBillDate.Change += action.DoDataChange;
			// The bill date has a focus-loss handler as well as the change handler, so the action
			// can react once the user leaves the field.
			this.edtBillDate.LostFocus += action.DoBillDateLostFocus;
			// The bill number editor raises Change for its value. Its attached button goes
			// separately to DoedtBillNumberClick.
			this.edtBillNumber.Change += action.DoDataChange;
			this.edtBillNumber.ButtonClick += action.DoedtBillNumberClick;
			// This check box reports through Click, not Change, yet still ends in the shared
			// change handler.
			this.chkQMCheck.Click += action.DoDataChange;
			this.edtBType.Change += action.DoDataChange;
			// Only the BType selector gets a SelectorInit hook, which lets the action set up that
			// selector before it opens. The other selectors only react after a selection.
			this.edtBType.SelectorInit += action.DoBtypeSelectorInit;
			// For BType, three handlers can be involved: SelectorInit before the selector opens,
			// SelectorSelected after a pick, and the shared DoDataChange through Change.
			this.edtBType.SelectorSelected += action.DoBTypeSelected;
			// EType, DType, KType and MType each pair the shared Change handler with a
			// SelectorSelected handler specific to that selector.
			this.edtEType.Change += action.DoDataChange;
			this.edtEType.SelectorSelected += action.DoETypeSelected;
			this.edtDType.Change += action.DoDataChange;
			this.edtDType.SelectorSelected += action.DoDTypeSelected;
			// Unlike the bill date, the gathering date has no LostFocus handler. It reports only
			// through Change.
			this.dtpGatheringDate.Change += action.DoDataChange;
			this.edtKType.Change += action.DoDataChange;
			this.edtKType.SelectorSelected += action.DoKTypeSelected;
			this.edtMType.Change += action.DoDataChange;
			this.edtMType.SelectorSelected += action.DoMTypeSelected;
			// Key presses in the summary go to their own handler. Its Change event is wired just
			// below to the shared change handler.
			this.edtSummary.KeyDown += action.DoSummaryKeyDown;
			this.edtSummary.Change += action.DoDataChange;
			// All sixteen user-defined editors are wired to DoDataChange in index order. Their
			// container blkUserDefined gets no subscription.
			this.edtUserDefined01.Change += action.DoDataChange;
			this.edtUserDefined02.Change += action.DoDataChange;
			this.edtUserDefined03.Change += action.DoDataChange;
			this.edtUserDefined04.Change += action.DoDataChange;
			this.edtUserDefined05.Change += action.DoDataChange;
			this.edtUserDefined06.Change += action.DoDataChange;
			this.edtUserDefined07.Change += action.DoDataChange;
			this.edtUserDefined08.Change += action.DoDataChange;
			this.edtUserDefined09.Change += action.DoDataChange;
			this.edtUserDefined10.Change += action.DoDataChange;
			this.edtUserDefined11.Change += action.DoDataChange;
			this.edtUserDefined12.Change += action.DoDataChange;
			this.edtUserDefined13.Change += action.DoDataChange;
			this.edtUserDefined14.Change += action.DoDataChange;
			this.edtUserDefined15.Change += action.DoDataChange;
			this.edtUserDefined16.Change += action.DoDataChange;
			// The grid is wired for starting a cell edit, for data changes and for its context
			// menu. No other grid events are hooked here.
			this.MainGrid.CellBeginEdit += action.DoCellBeginEdit;
			// Because DoDataChange is subscribed to Change on date, button, selector, number and
			// grid controls, and to Click on chkQMCheck, its signature has to fit every one of
			// those event delegate types for this method to compile.
			this.MainGrid.Change += action.DoDataChange;
			// The grid's ContextMenu event is routed to DoContextMenu, so any context menu
			// behaviour for grid rows comes from the action.
			this.MainGrid.ContextMenu += action.DoContextMenu;
		}
	}
}
