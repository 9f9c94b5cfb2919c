/*
 * Connects a stock-allotment bill form's controls to a separate action object that handles their
 * events. InitializeAction first reads each named control into a typed field. It then casts the
 * form's Action to BillFactStockAllotAction and subscribes that instance's methods to the form
 * lifecycle, toolbar buttons, menu items, header editors and main grid. Edits in the date, number,
 * selector and user-defined editors and in the main grid all go to one DoDataChange handler, so
 * every data change reaches the action by the same path. The fields are internal, so other code in
 * the same assembly can reach these control instances.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Windows.Interop;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.StockManage.Bills
{
	public class BillFactStockAllotForm : Form
	{
		internal CMToolButton btnNew;

		internal CMToolButton btnModify;

		internal CMToolButton btnCancel;

		internal CMToolButton btnDelete;

		/// <summary>
		/// btnSave and the meSaveBill menu item below both run DobtnSaveClick, so the toolbar
		/// button and the menu entry save the same way; only meSaveToDraft goes to
		/// DobtnSaveAsClick.
		/// </summary>
		internal CMToolButton btnSave;

		internal PopupMenu pmSaveBill;

		internal MenuItem meSaveBill;

		internal MenuItem meSaveToDraft;

		/// <summary>
		/// btnAuditing and meAuditBill share the DobtnAuditing handler, while meUnAuditBill and
		/// meReAuditBill each have their own handler.
		/// </summary>
		internal CMToolButton btnAuditing;

		internal PopupMenu pmAuditBill;

		internal MenuItem meAuditBill;

		internal MenuItem meUnAuditBill;

		internal MenuItem meReAuditBill;

		internal CMToolButton btnLoadFromOther;

		internal CMToolButton btnSerialNo;

		internal CMToolMenuButton btnBuildBill;

		internal PopupMenu pmnBuildBill;

		internal MenuItem pmiToBillAllot;

		internal CMToolMenuButton btnCopyBill;

		internal PopupMenu pmCopyBill;

		internal CMToolMenuButton btnOperation;

		internal PopupMenu pmOperation;

		internal CMToolMenuButton btnView;

		internal PopupMenu pmView;

		internal MenuItem meViewPrevBill;

		internal MenuItem meViewNextBill;

		internal CMToolMenuButton btnIntfCommon;

		internal PopupMenu pmIntfBillMenu;

		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolButton btnClose;

		internal CMTitleLable LbTitle;

		internal Image imgAudit;

		internal Image imgBillMark;

		internal CheckBox ckbShowPopTip;

		internal Label lbPrintCount;

		internal DateEdit edtBillDate;

		internal ButtonEdit edtBillNumber;

		internal Label lbAuditor;

		/// <summary>
		/// edtKType2 and edtKType further down both send their selections to DoKTypeSelected, so
		/// one handler serves both editors.
		/// </summary>
		internal XWSelectorEdit edtKType2;

		internal XWSelectorEdit edtEType;

		internal XWSelectorEdit edtDType;

		internal XWSelectorEdit edtMType;

		internal HBlock hbImgBtn1;

		internal XWSelectorEdit edtKType;

		internal XWSelectorEdit edtSummary;

		internal VBlock blkUserDefined;

		/// <summary>
		/// The sixteen user-defined editors split by type: 01 to 10 are SelectorEdit, 11 to 13
		/// DateEdit and 14 to 16 NumberEdit; each one's Change is wired to DoDataChange and to
		/// nothing else.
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
		/// MainGrid sends its begin-edit, change and context-menu events to the action object.
		/// </summary>
		internal CMXWGrid MainGrid;

		internal CMImageButton imgBtnSerialNo;

		internal CMImageButton imgBtnSerialNoAdd;

		internal CMXWGrid SerialGrid;

		/// <summary>
		/// Overrides the base form's setup hook, and the attribute makes the debugger step over it.
		/// All lookups must come before the subscriptions, because a += through a field that is
		/// still null throws NullReferenceException.
		/// </summary>
		[DebuggerNonUserCode]
		protected override void InitializeAction()
		{
			// Each lookup names its control by a string equal to the field's own name, so renaming
			// the field or the string alone breaks the match with the form's control.
			btnNew = base.GetControl<CMToolButton>("btnNew");
			btnModify = base.GetControl<CMToolButton>("btnModify");
			btnCancel = base.GetControl<CMToolButton>("btnCancel");
			btnDelete = base.GetControl<CMToolButton>("btnDelete");
			btnSave = base.GetControl<CMToolButton>("btnSave");
			pmSaveBill = base.GetControl<PopupMenu>("pmSaveBill");
			meSaveBill = base.GetControl<MenuItem>("meSaveBill");
			meSaveToDraft = base.GetControl<MenuItem>("meSaveToDraft");
			btnAuditing = base.GetControl<CMToolButton>("btnAuditing");
			pmAuditBill = base.GetControl<PopupMenu>("pmAuditBill");
			meAuditBill = base.GetControl<MenuItem>("meAuditBill");
			meUnAuditBill = base.GetControl<MenuItem>("meUnAuditBill");
			meReAuditBill = base.GetControl<MenuItem>("meReAuditBill");
			btnLoadFromOther = base.GetControl<CMToolButton>("btnLoadFromOther");
			btnSerialNo = base.GetControl<CMToolButton>("btnSerialNo");
			btnBuildBill = base.GetControl<CMToolMenuButton>("btnBuildBill");
			pmnBuildBill = base.GetControl<PopupMenu>("pmnBuildBill");
			pmiToBillAllot = base.GetControl<MenuItem>("pmiToBillAllot");
			btnCopyBill = base.GetControl<CMToolMenuButton>("btnCopyBill");
			pmCopyBill = base.GetControl<PopupMenu>("pmCopyBill");
			btnOperation = base.GetControl<CMToolMenuButton>("btnOperation");
			pmOperation = base.GetControl<PopupMenu>("pmOperation");
			btnView = base.GetControl<CMToolMenuButton>("btnView");
			pmView = base.GetControl<PopupMenu>("pmView");
			meViewPrevBill = base.GetControl<MenuItem>("meViewPrevBill");
			meViewNextBill = base.GetControl<MenuItem>("meViewNextBill");
			btnIntfCommon = base.GetControl<CMToolMenuButton>("btnIntfCommon");
			pmIntfBillMenu = base.GetControl<PopupMenu>("pmIntfBillMenu");
			btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			printAction = base.GetControl<CMReportAction>("printAction");
			btnClose = base.GetControl<CMToolButton>("btnClose");
			LbTitle = base.GetControl<CMTitleLable>("LbTitle");
			imgAudit = base.GetControl<Image>("imgAudit");
			imgBillMark = base.GetControl<Image>("imgBillMark");
			ckbShowPopTip = base.GetControl<CheckBox>("ckbShowPopTip");
			lbPrintCount = base.GetControl<Label>("lbPrintCount");
			edtBillDate = base.GetControl<DateEdit>("edtBillDate");
			edtBillNumber = base.GetControl<ButtonEdit>("edtBillNumber");
			lbAuditor = base.GetControl<Label>("lbAuditor");
			edtKType2 = base.GetControl<XWSelectorEdit>("edtKType2");
			edtEType = base.GetControl<XWSelectorEdit>("edtEType");
			edtDType = base.GetControl<XWSelectorEdit>("edtDType");
			edtMType = base.GetControl<XWSelectorEdit>("edtMType");
			hbImgBtn1 = base.GetControl<HBlock>("hbImgBtn1");
			edtKType = base.GetControl<XWSelectorEdit>("edtKType");
			edtSummary = base.GetControl<XWSelectorEdit>("edtSummary");
			blkUserDefined = base.GetControl<VBlock>("blkUserDefined");
			edtUserDefined01 = base.GetControl<SelectorEdit>("edtUserDefined01");
			edtUserDefined02 = base.GetControl<SelectorEdit>("edtUserDefined02");
			edtUserDefined03 = base.GetControl<SelectorEdit>("edtUserDefined03");
			edtUserDefined04 = base.GetControl<SelectorEdit>("edtUserDefined04");
			edtUserDefined05 = base.GetControl<SelectorEdit>("edtUserDefined05");
			edtUserDefined06 = base.GetControl<SelectorEdit>("edtUserDefined06");
			edtUserDefined07 = base.GetControl<SelectorEdit>("edtUserDefined07");
			edtUserDefined08 = base.GetControl<SelectorEdit>("edtUserDefined08");
			edtUserDefined09 = base.GetControl<SelectorEdit>("edtUserDefined09");
			edtUserDefined10 = base.GetControl<SelectorEdit>("edtUserDefined10");
			edtUserDefined11 = base.GetControl<DateEdit>("edtUserDefined11");
			edtUserDefined12 = base.GetControl<DateEdit>("edtUserDefined12");
			edtUserDefined13 = base.GetControl<DateEdit>("edtUserDefined13");
			edtUserDefined14 = base.GetControl<NumberEdit>("edtUserDefined14");
			edtUserDefined15 = base.GetControl<NumberEdit>("edtUserDefined15");
			edtUserDefined16 = base.GetControl<NumberEdit>("edtUserDefined16");
			MainGrid = base.GetControl<CMXWGrid>("MainGrid");
			imgBtnSerialNo = base.GetControl<CMImageButton>("imgBtnSerialNo");
			imgBtnSerialNoAdd = base.GetControl<CMImageButton>("imgBtnSerialNoAdd");
			SerialGrid = base.GetControl<CMXWGrid>("SerialGrid");
			// The explicit cast throws InvalidCastException if Action is any other type, so this
			// form needs a BillFactStockAllotAction. Every handler below is a method of this one
			// instance.
			BillFactStockAllotAction billFactStockAllotAction = (BillFactStockAllotAction)base.Action;
			// Closing, Loading and Loaded are events of the form itself, so the action receives
			// the form's lifecycle as well as its controls' events.
			base.Closing += billFactStockAllotAction.DoFormCloseing;
			base.Loading += billFactStockAllotAction.DoFormLoading;
			base.Loaded += billFactStockAllotAction.DoFormLoaded;
			btnNew.Click += billFactStockAllotAction.DobtnNewClick;
			btnModify.Click += billFactStockAllotAction.DobtnModifyClick;
			btnCancel.Click += billFactStockAllotAction.DobtnCancelClick;
			btnDelete.Click += billFactStockAllotAction.DobtnDeleteClick;
			btnSave.Click += billFactStockAllotAction.DobtnSaveClick;
			meSaveBill.Click += billFactStockAllotAction.DobtnSaveClick;
			meSaveToDraft.Click += billFactStockAllotAction.DobtnSaveAsClick;
			btnAuditing.Click += billFactStockAllotAction.DobtnAuditing;
			meAuditBill.Click += billFactStockAllotAction.DobtnAuditing;
			meUnAuditBill.Click += billFactStockAllotAction.DobtnUnAuditing;
			meReAuditBill.Click += billFactStockAllotAction.DobtnReAuditing;
			// Loading from another bill and opening serial numbers each have a dedicated toolbar
			// handler.
			btnLoadFromOther.Click += billFactStockAllotAction.DobtnLoadFromOtherClick;
			btnSerialNo.Click += billFactStockAllotAction.DobtnSerialNoClick;
			// The build-bill handler is attached to the pmiToBillAllot menu entry, not to a Click
			// on btnBuildBill.
			pmiToBillAllot.Click += billFactStockAllotAction.DobtnBuildBillClick;
			// btnClose runs DobtnCloseClick, which is separate from the form's own Closing event
			// wired to DoFormCloseing above.
			btnClose.Click += billFactStockAllotAction.DobtnCloseClick;
			// The bill date reports edits through DoDataChange and also runs DoBillDateLostFocus
			// when focus leaves the editor.
			edtBillDate.Change += billFactStockAllotAction.DoDataChange;
			edtBillDate.LostFocus += billFactStockAllotAction.DoBillDateLostFocus;
			edtBillNumber.Change += billFactStockAllotAction.DoDataChange;
			// Typing in the bill number goes through DoDataChange, and its button goes to
			// DoedtBillNumberClick.
			edtBillNumber.ButtonClick += billFactStockAllotAction.DoedtBillNumberClick;
			edtKType2.Change += billFactStockAllotAction.DoDataChange;
			// Each header selector has two subscriptions: Change, which marks data changed, and
			// SelectorSelected, which goes to a handler for that editor.
			edtKType2.SelectorSelected += billFactStockAllotAction.DoKTypeSelected;
			edtEType.Change += billFactStockAllotAction.DoDataChange;
			edtEType.SelectorSelected += billFactStockAllotAction.DoETypeSelected;
			edtDType.Change += billFactStockAllotAction.DoDataChange;
			edtDType.SelectorSelected += billFactStockAllotAction.DoDTypeSelected;
			edtMType.Change += billFactStockAllotAction.DoDataChange;
			edtMType.SelectorSelected += billFactStockAllotAction.DoMTypeSelected;
			edtKType.Change += billFactStockAllotAction.DoDataChange;
			edtKType.SelectorSelected += billFactStockAllotAction.DoKTypeSelected;
			// edtSummary gets KeyDown and Change, but unlike the selectors above it has no
			// SelectorSelected handler.
			edtSummary.KeyDown += billFactStockAllotAction.DoSummaryKeyDown;
			edtSummary.Change += billFactStockAllotAction.DoDataChange;
			// The user-defined editors only report changes and have no handlers of their own.
			edtUserDefined01.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined02.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined03.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined04.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined05.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined06.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined07.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined08.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined09.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined10.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined11.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined12.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined13.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined14.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined15.Change += billFactStockAllotAction.DoDataChange;
			edtUserDefined16.Change += billFactStockAllotAction.DoDataChange;
			// The grid's CellBeginEdit goes to DoCellBeginEdit before any edit takes place, and
			// its Change shares DoDataChange with the header editors.
			MainGrid.CellBeginEdit += billFactStockAllotAction.DoCellBeginEdit;
			MainGrid.Change += billFactStockAllotAction.DoDataChange;
			// Right-click menus on the main grid are handled by DoContextMenu.
			MainGrid.ContextMenu += billFactStockAllotAction.DoContextMenu;
		}
	}
}
