/*
 * Connects this form's toolbar, menu items, header edits and MainGrid to a BillSaleOfferAction.
 * InitializeAction first looks up every named control into an internal field, then casts Action
 * and attaches handlers in groups: the form's own lifecycle events, toolbar buttons and menu
 * items, header edits, and the grid. The date, number, selector and user-defined edits and
 * MainGrid all send Change to the single DoDataChange handler, so edits across the form meet in
 * one method. Several buttons and menu items share a handler, so the two routes run the same code.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Bills
{
	public class BillSaleOfferForm : Form
	{
		internal CMToolButton btnNew;

		internal CMToolButton btnModify;

		internal CMToolButton btnCancel;

		internal CMToolButton btnDelete;

		internal CMToolButton btnSave;

		internal PopupMenu pmSaveBill;

		internal MenuItem meSaveBill;

		internal MenuItem meSaveToDraft;

		internal CMToolButton btnAuditing;

		internal PopupMenu pmAuditBill;

		internal MenuItem meAuditBill;

		internal MenuItem meUnAuditBill;

		internal MenuItem meReAuditBill;

		internal CMToolMenuButton btnBuildBill;

		internal PopupMenu pmnBuildBill;

		internal MenuItem pmiToBillSaleOrder;

		internal CMToolMenuButton btnOperation;

		internal PopupMenu pmOperation;

		internal MenuItem meForceClose;

		internal MenuItem meOfferCast;

		internal CMToolMenuButton btnView;

		internal PopupMenu pmView;

		internal MenuItem meViewNextBill;

		internal CMToolMenuButton btnIntfCommon;

		internal PopupMenu pmIntfBillMenu;

		/// <summary>
		/// btnPrint and printAction are looked up, but no handler is attached to them in this
		/// method.
		/// </summary>
		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolButton btnClose;

		internal CMTitleLable LbTitle;

		/// <summary>
		/// imgAudit, imgBillMark, ckbShowPopTip, lbPrintCount and lbAuditor are only stored here;
		/// none of them gets an event handler in InitializeAction.
		/// </summary>
		internal Image imgAudit;

		internal Image imgBillMark;

		internal CheckBox ckbShowPopTip;

		internal Label lbPrintCount;

		internal DateEdit edtBillDate;

        /// <summary>
        /// A ButtonEdit, so it has two handlers: Change goes to DoDataChange and its button goes to
        /// DoedtBillNumberClick.
        /// </summary>
        internal ButtonEdit edtBillNumber;

		internal Label lbAuditor;

		internal XWSelectorEdit edtBType;

		/// <summary>
		/// edtBCode, edtBPhone, edtBTax and edtBMail get no handler in InitializeAction, so edits
		/// in them do not reach DoDataChange through this wiring.
		/// </summary>
		internal TextEdit edtBCode;

		internal TextEdit edtBPhone;

		internal TextEdit edtBTax;

		internal TextEdit edtBMail;

		internal CMDateEdit edtClostDate;

		internal XWSelectorEdit edtEType;

		internal XWSelectorEdit edtDType;

		internal XWSelectorEdit edtMType;

		internal HBlock hbImgBtn1;

		internal XWSelectorEdit edtSummary;

		internal VBlock blkUserDefined;

		/// <summary>
		/// edtUserDefined01 to 10 are SelectorEdits, 11 to 13 DateEdits and 14 to 16 NumberEdits;
		/// each of the sixteen sends only Change, to DoDataChange.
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

		internal CMXWGrid MainGrid;

		/// <summary>
		/// Runs in two phases: all GetControl lookups first, then the cast and the += wiring. A
		/// handler attached before its field is set would throw NullReferenceException. Each +=
		/// adds one more subscription, so a second run would make every handler fire twice per
		/// event.
		/// </summary>
		protected override void InitializeAction()
		{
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
			this.btnBuildBill = base.GetControl<CMToolMenuButton>("btnBuildBill");
			this.pmnBuildBill = base.GetControl<PopupMenu>("pmnBuildBill");
			this.pmiToBillSaleOrder = base.GetControl<MenuItem>("pmiToBillSaleOrder");
			this.btnOperation = base.GetControl<CMToolMenuButton>("btnOperation");
			this.pmOperation = base.GetControl<PopupMenu>("pmOperation");
			this.meForceClose = base.GetControl<MenuItem>("meForceClose");
			this.meOfferCast = base.GetControl<MenuItem>("meOfferCast");
			this.btnView = base.GetControl<CMToolMenuButton>("btnView");
			this.pmView = base.GetControl<PopupMenu>("pmView");
			this.meViewNextBill = base.GetControl<MenuItem>("meViewNextBill");
			this.btnIntfCommon = base.GetControl<CMToolMenuButton>("btnIntfCommon");
			this.pmIntfBillMenu = base.GetControl<PopupMenu>("pmIntfBillMenu");
			this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.LbTitle = base.GetControl<CMTitleLable>("LbTitle");
			this.imgAudit = base.GetControl<Image>("imgAudit");
			this.imgBillMark = base.GetControl<Image>("imgBillMark");
			this.ckbShowPopTip = base.GetControl<CheckBox>("ckbShowPopTip");
			this.lbPrintCount = base.GetControl<Label>("lbPrintCount");
			this.edtBillDate = base.GetControl<DateEdit>("edtBillDate");
			this.edtBillNumber = base.GetControl<ButtonEdit>("edtBillNumber");
			this.lbAuditor = base.GetControl<Label>("lbAuditor");
			this.edtBType = base.GetControl<XWSelectorEdit>("edtBType");
			this.edtBCode = base.GetControl<TextEdit>("edtBCode");
			this.edtBPhone = base.GetControl<TextEdit>("edtBPhone");
			this.edtBTax = base.GetControl<TextEdit>("edtBTax");
			this.edtBMail = base.GetControl<TextEdit>("edtBMail");
			this.edtClostDate = base.GetControl<CMDateEdit>("edtClostDate");
			this.edtEType = base.GetControl<XWSelectorEdit>("edtEType");
			this.edtDType = base.GetControl<XWSelectorEdit>("edtDType");
			this.edtMType = base.GetControl<XWSelectorEdit>("edtMType");
			this.hbImgBtn1 = base.GetControl<HBlock>("hbImgBtn1");
			this.edtSummary = base.GetControl<XWSelectorEdit>("edtSummary");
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
			// The cast throws InvalidCastException if Action holds any other type, and then no
			// handler is attached.
			var Action = (BillSaleOfferAction) this.Action;
			// Closing, Loading and Loaded are the form's own events, so they need no control
			// lookup.
			Closing += Action.DoFormCloseing;
			Loading += Action.DoFormLoading;
			Loaded += Action.DoFormLoaded;
			btnNew.Click += Action.DobtnNewClick;
			btnModify.Click += Action.DobtnModifyClick;
			btnCancel.Click += Action.DobtnCancelClick;
			btnDelete.Click += Action.DobtnDeleteClick;
			btnSave.Click += Action.DobtnSaveClick;
			// meSaveBill shares DobtnSaveClick with btnSave, so the menu entry and the button save
			// the same way; meSaveToDraft goes to DobtnSaveAsClick instead.
			meSaveBill.Click += Action.DobtnSaveClick;
			meSaveToDraft.Click += Action.DobtnSaveAsClick;
			btnAuditing.Click += Action.DobtnAuditing;
			// btnAuditing and meAuditBill both go to DobtnAuditing, while un-audit and re-audit
			// each have a handler of their own.
			meAuditBill.Click += Action.DobtnAuditing;
			meUnAuditBill.Click += Action.DobtnUnAuditing;
			meReAuditBill.Click += Action.DobtnReAuditing;
			// The CMToolMenuButtons btnBuildBill, btnOperation, btnView and btnIntfCommon get no
			// Click handler in this method; the wiring here goes to MenuItems such as
			// pmiToBillSaleOrder, meForceClose and meOfferCast.
			pmiToBillSaleOrder.Click += Action.DobtnBuildOrderClick;
			meForceClose.Click += Action.DobtnForceClose;
			meOfferCast.Click += Action.DobtnOfferCastClick;
			btnClose.Click += Action.DobtnCloseClick;
			edtBillDate.Change += Action.DoDataChange;
			// Besides DoDataChange on Change, the bill date also runs DoBillDateLostFocus when it
			// loses focus.
			edtBillDate.LostFocus += Action.DoBillDateLostFocus;
			edtBillNumber.Change += Action.DoDataChange;
			edtBillNumber.ButtonClick += Action.DoedtBillNumberClick;
			edtBType.Change += Action.DoDataChange;
			// edtBType is the only selector edit with three handlers: Change to DoDataChange,
			// SelectorSelected to DoBTypeSelected and LostFocus to DoBTypeListFocus.
			edtBType.SelectorSelected += Action.DoBTypeSelected;
			edtBType.LostFocus += Action.DoBTypeListFocus;
			edtClostDate.Change += Action.DoDataChange;
			// edtEType, edtDType and edtMType share one pattern: Change goes to DoDataChange and
			// SelectorSelected goes to each one's own Do*TypeSelected handler.
			edtEType.Change += Action.DoDataChange;
			edtEType.SelectorSelected += Action.DoETypeSelected;
			edtDType.Change += Action.DoDataChange;
			edtDType.SelectorSelected += Action.DoDTypeSelected;
			edtMType.Change += Action.DoDataChange;
			edtMType.SelectorSelected += Action.DoMTypeSelected;
			// edtSummary is the only header edit with a KeyDown handler; its Change still goes to
			// DoDataChange like the others.
			edtSummary.KeyDown += Action.DoSummaryKeyDown;
			edtSummary.Change += Action.DoDataChange;
			edtUserDefined01.Change += Action.DoDataChange;
			edtUserDefined02.Change += Action.DoDataChange;
			edtUserDefined03.Change += Action.DoDataChange;
			edtUserDefined04.Change += Action.DoDataChange;
			edtUserDefined05.Change += Action.DoDataChange;
			edtUserDefined06.Change += Action.DoDataChange;
			edtUserDefined07.Change += Action.DoDataChange;
			edtUserDefined08.Change += Action.DoDataChange;
			edtUserDefined09.Change += Action.DoDataChange;
			edtUserDefined10.Change += Action.DoDataChange;
			edtUserDefined11.Change += Action.DoDataChange;
			edtUserDefined12.Change += Action.DoDataChange;
			edtUserDefined13.Change += Action.DoDataChange;
			edtUserDefined14.Change += Action.DoDataChange;
			edtUserDefined15.Change += Action.DoDataChange;
			edtUserDefined16.Change += Action.DoDataChange;
			// MainGrid sends CellBeginEdit and ContextMenu to handlers of their own, and its
			// Change goes to the same DoDataChange as the header edits.
			MainGrid.CellBeginEdit += Action.DoCellBeginEdit;
			MainGrid.Change += Action.DoDataChange;
			MainGrid.ContextMenu += Action.DoContextMenu;
		}
	}
}
