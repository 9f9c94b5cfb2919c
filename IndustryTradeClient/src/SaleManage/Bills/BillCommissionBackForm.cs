/*
 * Connects the consignment-return sales bill screen to BillCommissionBackAction. InitializeAction
 * first fills every control field from the layout by name, in the same order the fields are
 * declared. It then casts the form's action and attaches handlers, so each user event passes
 * straight into an action method. The wiring must come after the lookups, because each += reads a
 * field that only the GetControl calls set. The form holds no state of its own besides these
 * control references, and many controls share one handler: DoDataChange alone receives the Change
 * events of 25 controls.
 */
using System;
using System.ServiceModel;
using IndustryTradeServer.SaleManage.Bills;

namespace IndustryTradeClient.SaleManage.Bills
{
	/// <summary>
	/// Form for the consignment-return sales bill. It only looks up its controls by name and wires
	/// their events to BillCommissionBackAction, which holds all the behaviour.
	/// </summary>
	public class BillCommissionBackForm : Galbenia.Windows.Controls.Form
	{
		/// <summary>
		/// The toolbar buttons from btnNew to btnSave are plain CMToolButton fields, and each gets
		/// exactly one Click handler. Among them, only btnSave's handler also serves a menu item.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
		/// <summary>
		/// pmSaveBill, like every PopupMenu field here (pmAuditBill, pmnBuildBill, pmView and
		/// pmIntfBillMenu), gets no event of its own. All menu behaviour wired in this class hangs
		/// on the MenuItem fields instead.
		/// </summary>
		internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
		internal Galbenia.Windows.Controls.MenuItem meSaveBill;
		internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;
		internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
		internal Galbenia.Windows.Controls.MenuItem meAuditBill;
		internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
		internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnLoadFromOther;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSerialNo;
		/// <summary>
		/// btnBuildBill, btnView and btnIntfCommon are CMToolMenuButton, not CMToolButton, and none
		/// of the three gets a Click handler in this method. The only Build Bill and View work
		/// wired here goes through the pmi and me item fields, and pmIntfBillMenu has no item
		/// fields at all.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnBuildBill;
		internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
		internal Galbenia.Windows.Controls.MenuItem pmiToBillCommissionSttle;
		internal Galbenia.Windows.Controls.MenuItem pmiToFactStockInLib;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
		internal Galbenia.Windows.Controls.PopupMenu pmView;
		internal Galbenia.Windows.Controls.MenuItem meViewVoucher;
		internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
		internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;
		internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
		/// <summary>
		/// btnPrint and printAction are looked up but given no handlers, so no printing behaviour
		/// is routed through InitializeAction.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		/// <summary>
		/// LbTitle, imgAudit, imgBillMark, ckbShowPopTip, lbPrintCount and lbAuditor get no events.
		/// They are only filled in, and being internal they can be reached from other code in the
		/// same assembly.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
		internal Galbenia.Windows.Controls.Image imgAudit;
		internal Galbenia.Windows.Controls.Image imgBillMark;
		internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
		internal Galbenia.Windows.Controls.Label lbPrintCount;
		internal Galbenia.Windows.Controls.DateEdit edtBillDate;
		/// <summary>
		/// edtBillNumber is a ButtonEdit. Typing goes to DoDataChange, while its button goes to
		/// DoedtBillNumberClick, so a change of value and a button press reach different handlers.
		/// </summary>
		internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
		internal Galbenia.Windows.Controls.Label lbAuditor;
		/// <summary>
		/// edtBType, edtEType, edtDType, edtMType and edtKType are XWSelectorEdit fields, each with
		/// its own SelectorSelected handler named after it. edtSummary has the same type but gets
		/// KeyDown instead of a SelectorSelected handler, so a pick in the summary field has no
		/// dedicated handler here.
		/// </summary>
		internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
		/// <summary>
		/// hbImgBtn1 gets no events, but it is looked up in the same position as it is declared,
		/// which keeps the lookup order equal to the declaration order.
		/// </summary>
		internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtKType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
		/// <summary>
		/// blkUserDefined gets no events. The sixteen user fields come in three types: SelectorEdit
		/// for 01 to 10, DateEdit for 11 to 13 and NumberEdit for 14 to 16. Each GetControl call
		/// below names the same type as its field, so changing a field's type means changing that
		/// call's type argument too, or the assignment will not compile unless the types convert.
		/// </summary>
		internal Galbenia.Windows.Controls.VBlock blkUserDefined;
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
		/// MainGrid and SerialGrid share the CMXWGrid type. A swap of the names in their GetControl
		/// calls would therefore still compile, and would silently attach MainGrid's three handlers
		/// to the serial grid.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
		internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNo;
		internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNoAdd;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid SerialGrid;

		/// <summary>
		/// Each GetControl name must match the control's name in the form layout exactly. A renamed
		/// control has to be renamed here too, or the field will not point at that control.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			// All 65 lookups run before the cast. If the cast throws, the fields are therefore
			// already set, even though no handler has been attached.
			this.btnNew = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
			this.btnModify = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
			this.btnCancel = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
			this.btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
			this.btnSave = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
			this.pmSaveBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");
			this.meSaveBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");
			this.meSaveToDraft = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
			this.btnAuditing = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuditing");
			this.pmAuditBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
			this.meAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
			this.meUnAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
			this.meReAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
			this.btnLoadFromOther = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnLoadFromOther");
			this.btnSerialNo = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSerialNo");
			this.btnBuildBill = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnBuildBill");
			this.pmnBuildBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
			this.pmiToBillCommissionSttle = base.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillCommissionSttle");
			this.pmiToFactStockInLib = base.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToFactStockInLib");
			this.btnView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
			this.pmView = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
			this.meViewVoucher = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
			this.meViewPrevBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
			this.meViewNextBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
			this.btnIntfCommon = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");
			this.pmIntfBillMenu = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
			this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
			this.LbTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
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
			this.edtMType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
			this.hbImgBtn1 = base.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
			this.edtKType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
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
			this.MainGrid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
			this.imgBtnSerialNo = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNo");
			this.imgBtnSerialNoAdd = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNoAdd");
			this.SerialGrid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("SerialGrid");

			// The cast requires the form's action to be a BillCommissionBackAction. Any other
			// action type makes the cast throw, and no event below gets wired.
			BillCommissionBackAction action = (BillCommissionBackAction)base.Action;



			//UI control events
			this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
			// Loading is wired before Loaded, so setup that must run before the form is shown
			// belongs in DoFormLoading.
			this.Loading += new System.EventHandler(action.DoFormLoading);
			this.Loaded += new System.EventHandler(action.DoFormLoaded);
			// Each += adds a subscription without removing any. If InitializeAction ran more than
			// once for the same form, every handler below would run once per run for each event.
			this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
			this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
			this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
			this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
			this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
			// The Save button and the Save Bill menu item share DobtnSaveClick, so both take the
			// same save path. Save to Draft takes a separate handler.
			this.meSaveBill.Click += new System.EventHandler(action.DobtnSaveClick);
			this.meSaveToDraft.Click += new System.EventHandler(action.DobtnSaveAsClick);
			this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
			// The Audit button and the Audit menu item share DobtnAuditing. Unaudit and re-audit
			// each have their own handler.
			this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
			this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
			this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
			// btnLoadFromOther and btnSerialNo each call a handler of their own. The
			// imgBtnSerialNo image button does not share btnSerialNo's handler.
			this.btnLoadFromOther.Click += new System.EventHandler(action.DobtnLoadFromOtherClick);
			this.btnSerialNo.Click += new System.EventHandler(action.DobtnSerialNoClick);
			// Each follow-on bill entry in the Build Bill menu has its own handler. A new entry
			// here needs both a control field and a Click wiring.
			this.pmiToBillCommissionSttle.Click += new System.EventHandler(action.DopmiToBillCommissionSttleClick);
			this.pmiToFactStockInLib.Click += new System.EventHandler(action.DopmiToFactStockInLibClick);
			// Of the View menu items, only Voucher gets a Click handler in this method. Previous
			// and next bill are looked up but not wired here.
			this.meViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
			// Closing is handled in two places: DobtnCloseClick for the toolbar button, and
			// DoFormCloseing for the form's Closing event. DoFormCloseing gets CancelEventArgs,
			// whose Cancel property lets that handler keep the form open.
			this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
			// Every editable header field, the user-defined fields and the main grid all raise
			// DoDataChange. That single handler therefore sees every edit on the bill.
			this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
			// Besides the change notice, the bill date also runs DoBillDateLostFocus when focus
			// leaves it.
			this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
			this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
			this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
			this.edtBType.Change += new System.EventHandler(action.DoDataChange);
			// Each selector raises both Change and its own Selected handler, so picking an entry
			// can trigger two handlers.
			this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoBTypeSelected);
			// The Selected handlers are one per field (DoBTypeSelected, DoETypeSelected and so
			// on), while the Change handler is shared. A reaction that must depend on which
			// selector was picked therefore fits the Selected handler, which needs no check of the
			// sender.
			this.edtEType.Change += new System.EventHandler(action.DoDataChange);
			this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
			this.edtDType.Change += new System.EventHandler(action.DoDataChange);
			this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
			this.edtMType.Change += new System.EventHandler(action.DoDataChange);
			this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
			this.edtKType.Change += new System.EventHandler(action.DoDataChange);
			this.edtKType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoKTypeSelected);
			// The summary field also routes key presses to DoSummaryKeyDown.
			this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
			this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
			// Dates 11 to 13 and numbers 14 to 16 share the change handler with the text selectors
			// 01 to 10. DoDataChange cannot tell them apart by event type.
			this.edtUserDefined01.Change += new System.EventHandler(action.DoDataChange);
			// A new user-defined field needs a field, a GetControl line and a Change line here.
			// Without the Change line, DoDataChange never hears of that field's edits.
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
			// MainGrid gets begin-edit, change and context-menu handlers. SerialGrid and the
			// serial-number image buttons are looked up but get no events here.
			this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
			// This Change wiring is the only route by which grid edits reach DoDataChange.
			// SerialGrid has no such line, so its edits do not raise DoDataChange through this
			// form.
			this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
			// DoContextMenu receives DataGridContextMenuEventArgs and DoCellBeginEdit receives
			// DataGridCellBeginEditEventArgs, so both get grid-specific event details rather than
			// the plain EventArgs that DoDataChange gets.
			this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);

		}
	}
}
