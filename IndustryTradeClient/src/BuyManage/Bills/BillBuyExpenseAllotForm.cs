/*
 * Wires a bill-editing form to its action object. InitializeAction first fills every internal
 * field with the control whose name equals the field name. It then casts the form's Action to
 * BillBuyExpenseAllotAction and subscribes that object's methods to form lifecycle, toolbar, menu,
 * header editor and grid events. The form holds no logic of its own: every click, edit and close
 * is handled by the action. A single DoDataChange handler receives the Change event of every
 * header editor, all sixteen user-defined fields and both grids. The lookups must all run before
 * the subscriptions, because each += line dereferences a field set by them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Bills {
    /// <summary>
    /// 采购费用分摊表单
    /// </summary>

    public class BillBuyExpenseAllotForm : Form {
		#region Fields

		/// <summary>
		/// Toolbar buttons for the bill's edit cycle; New, Modify, Cancel, Delete and Save each get
		/// their own Click handler in InitializeAction.
		/// </summary>
		internal CMToolButton btnNew;
		internal CMToolButton btnModify;
		internal CMToolButton btnCancel;
		internal CMToolButton btnDelete;
		internal CMToolButton btnSave;
		/// <summary>
		/// btnAuditing and the meAuditBill menu item are both bound to DobtnAuditing, so the button
		/// and that menu entry run the same code; the un-audit and re-audit items each have a
		/// separate handler.
		/// </summary>
		internal CMToolButton btnAuditing;
		internal PopupMenu pmAuditBill;
		internal MenuItem meAuditBill;
		internal MenuItem meUnAuditBill;
		internal MenuItem meReAuditBill;
		internal CMToolButton btnLoadFromOther;
		/// <summary>
		/// Allot menu: the quantity, discount-total and tax-total items each call their own action
		/// method, and meReJie has a further handler of its own.
		/// </summary>
		internal CMToolMenuButton btnAllot;
		internal PopupMenu pmAllot;
		internal MenuItem meQtyApportion;
		internal MenuItem meDiscountTotalApportion;
		internal MenuItem meTaxTotalApportion;
		internal MenuItem meReJie;
		internal CMToolMenuButton btnView;
		internal PopupMenu pmView;
		internal MenuItem meViewVoucher;
		internal MenuItem meViewPrevBill;
		internal CMToolMenuButton btnIntfCommon;
		internal PopupMenu pmIntfBillMenu;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnClose;
		internal CMTitleLable LbTitle;
		/// <summary>
		/// Status display controls (audit and mark images, tip checkbox, print count, auditor
		/// label); they are bound here but subscribe to no event in this class, and they are
		/// internal, so other code in the assembly can reach them through these fields.
		/// </summary>
		internal Image imgAudit;
		internal Image imgBillMark;
		internal CheckBox ckbShowPopTip;
		internal Label lbPrintCount;
		/// <summary>
		/// Header editors: each one raises Change into the shared DoDataChange, and some add a
		/// second, more specific handler.
		/// </summary>
		internal DateEdit edtBillDate;
		internal ButtonEdit edtBillNumber;
		internal Label lbAuditor;
		internal XWSelectorEdit edtEType;
		internal XWSelectorEdit edtDType;
		internal XWSelectorEdit edtMType;
		internal HBlock hbImgBtn1;
		internal XWSelectorEdit edtSummary;
		internal VBlock blkUserDefined;
		/// <summary>
		/// Sixteen user-defined header fields: 01 to 10 are SelectorEdit, 11 to 13 DateEdit and 14
		/// to 16 NumberEdit. The layout's control names must use these exact two-digit suffixes and
		/// control types, since each field is looked up by that string and type.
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
		internal CMXWGrid OtherGrid;

		#endregion Fields

		#region Tool Methods (1)

		/// <summary>
		/// Overrides the Form hook in two passes: the first assigns fields by name, the second
		/// subscribes handlers. Each string passed to GetControl equals its field name, so renaming
		/// a control in the layout means changing the string here as well.
		/// </summary>
		protected override void InitializeAction()
		{
			btnNew = this.GetControl<CMToolButton>("btnNew");
			btnModify = this.GetControl<CMToolButton>("btnModify");
			btnCancel = this.GetControl<CMToolButton>("btnCancel");
			btnDelete = this.GetControl<CMToolButton>("btnDelete");
			btnSave = this.GetControl<CMToolButton>("btnSave");
			btnAuditing = this.GetControl<CMToolButton>("btnAuditing");
			pmAuditBill = this.GetControl<PopupMenu>("pmAuditBill");
			meAuditBill = this.GetControl<MenuItem>("meAuditBill");
			meUnAuditBill = this.GetControl<MenuItem>("meUnAuditBill");
			meReAuditBill = this.GetControl<MenuItem>("meReAuditBill");
			btnLoadFromOther = this.GetControl<CMToolButton>("btnLoadFromOther");
			btnAllot = this.GetControl<CMToolMenuButton>("btnAllot");
			pmAllot = this.GetControl<PopupMenu>("pmAllot");
			meQtyApportion = this.GetControl<MenuItem>("meQtyApportion");
			meDiscountTotalApportion = this.GetControl<MenuItem>("meDiscountTotalApportion");
			meTaxTotalApportion = this.GetControl<MenuItem>("meTaxTotalApportion");
			meReJie = this.GetControl<MenuItem>("meReJie");
			btnView = this.GetControl<CMToolMenuButton>("btnView");
			pmView = this.GetControl<PopupMenu>("pmView");
			meViewVoucher = this.GetControl<MenuItem>("meViewVoucher");
			meViewPrevBill = this.GetControl<MenuItem>("meViewPrevBill");
			btnIntfCommon = this.GetControl<CMToolMenuButton>("btnIntfCommon");
			pmIntfBillMenu = this.GetControl<PopupMenu>("pmIntfBillMenu");
			btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
			printAction = this.GetControl<CMReportAction>("printAction");
			btnClose = this.GetControl<CMToolButton>("btnClose");
			LbTitle = this.GetControl<CMTitleLable>("LbTitle");
			imgAudit = this.GetControl<Image>("imgAudit");
			imgBillMark = this.GetControl<Image>("imgBillMark");
			ckbShowPopTip = this.GetControl<CheckBox>("ckbShowPopTip");
			lbPrintCount = this.GetControl<Label>("lbPrintCount");
			edtBillDate = this.GetControl<DateEdit>("edtBillDate");
			edtBillNumber = this.GetControl<ButtonEdit>("edtBillNumber");
			lbAuditor = this.GetControl<Label>("lbAuditor");
			edtEType = this.GetControl<XWSelectorEdit>("edtEType");
			edtDType = this.GetControl<XWSelectorEdit>("edtDType");
			edtMType = this.GetControl<XWSelectorEdit>("edtMType");
			hbImgBtn1 = this.GetControl<HBlock>("hbImgBtn1");
			edtSummary = this.GetControl<XWSelectorEdit>("edtSummary");
			blkUserDefined = this.GetControl<VBlock>("blkUserDefined");
			edtUserDefined01 = this.GetControl<SelectorEdit>("edtUserDefined01");
			edtUserDefined02 = this.GetControl<SelectorEdit>("edtUserDefined02");
			edtUserDefined03 = this.GetControl<SelectorEdit>("edtUserDefined03");
			edtUserDefined04 = this.GetControl<SelectorEdit>("edtUserDefined04");
			edtUserDefined05 = this.GetControl<SelectorEdit>("edtUserDefined05");
			edtUserDefined06 = this.GetControl<SelectorEdit>("edtUserDefined06");
			edtUserDefined07 = this.GetControl<SelectorEdit>("edtUserDefined07");
			edtUserDefined08 = this.GetControl<SelectorEdit>("edtUserDefined08");
			edtUserDefined09 = this.GetControl<SelectorEdit>("edtUserDefined09");
			edtUserDefined10 = this.GetControl<SelectorEdit>("edtUserDefined10");
			edtUserDefined11 = this.GetControl<DateEdit>("edtUserDefined11");
			edtUserDefined12 = this.GetControl<DateEdit>("edtUserDefined12");
			edtUserDefined13 = this.GetControl<DateEdit>("edtUserDefined13");
			edtUserDefined14 = this.GetControl<NumberEdit>("edtUserDefined14");
			edtUserDefined15 = this.GetControl<NumberEdit>("edtUserDefined15");
			edtUserDefined16 = this.GetControl<NumberEdit>("edtUserDefined16");
			MainGrid = this.GetControl<CMXWGrid>("MainGrid");
			OtherGrid = this.GetControl<CMXWGrid>("OtherGrid");

			// The explicit cast throws InvalidCastException if Action holds any other type, so
			// this form works only when paired with a BillBuyExpenseAllotAction.
			BillBuyExpenseAllotAction action = (BillBuyExpenseAllotAction)this.Action;
				// Closing supplies CancelEventArgs, which gives DoFormCloseing a Cancel flag;
				// Loading and Loaded are subscribed as two separate stages with separate handlers.
				this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
				this.Loading += new EventHandler(action.DoFormLoading);
				this.Loaded += new EventHandler(action.DoFormLoaded);
				btnNew.Click += new EventHandler(action.DobtnNewClick);
				btnModify.Click += new EventHandler(action.DobtnModifyClick);
				btnCancel.Click += new EventHandler(action.DobtnCancelClick);
				btnDelete.Click += new EventHandler(action.DobtnDeleteClick);
				btnSave.Click += new EventHandler(action.DobtnSaveClick);
				btnAuditing.Click += new EventHandler(action.DobtnAuditing);
				meAuditBill.Click += new EventHandler(action.DobtnAuditing);
				meUnAuditBill.Click += new EventHandler(action.DobtnUnAuditing);
				meReAuditBill.Click += new EventHandler(action.DobtnReAuditing);
				btnLoadFromOther.Click += new EventHandler(action.DobtnLoadFromOtherClick);
				meQtyApportion.Click += new EventHandler(action.DoQtyAllot);
				meDiscountTotalApportion.Click += new EventHandler(action.DoDiscountTotalAllot);
				meTaxTotalApportion.Click += new EventHandler(action.DoTaxTotalAllot);
				meReJie.Click += new EventHandler(action.DobtnReJieClick);
				meViewVoucher.Click += new EventHandler(action.DobtnViewVoucherClick);
				btnClose.Click += new EventHandler(action.DobtnCloseClick);
				// The bill date reports both Change, like every editor, and LostFocus, so
				// DoBillDateLostFocus runs when the user leaves the field, in addition to the
				// per-edit DoDataChange.
				edtBillDate.Change += new EventHandler(action.DoDataChange);
				edtBillDate.LostFocus += new EventHandler(action.DoBillDateLostFocus);
				edtBillNumber.Change += new EventHandler(action.DoDataChange);
				edtBillNumber.ButtonClick += new EventHandler(action.DoedtBillNumberClick);
				// Each of the three selector editors pairs the shared Change handler with its own
				// SelectorSelected handler, which receives SelectorSelectedEventArgs.
				edtEType.Change += new EventHandler(action.DoDataChange);
				edtEType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoETypeSelected);
				edtDType.Change += new EventHandler(action.DoDataChange);
				edtDType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoDTypeSelected);
				edtMType.Change += new EventHandler(action.DoDataChange);
				edtMType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoMTypeSelected);
				// edtSummary is the only header editor that also receives raw KeyDown events,
				// through DoSummaryKeyDown.
				edtSummary.KeyDown += new EventHandler<KeyEventArgs>(action.DoSummaryKeyDown);
				edtSummary.Change += new EventHandler(action.DoDataChange);
				// All sixteen user-defined fields feed only DoDataChange; adding a field means
				// adding a field declaration, a lookup above and a line here.
				edtUserDefined01.Change += new EventHandler(action.DoDataChange);
				edtUserDefined02.Change += new EventHandler(action.DoDataChange);
				edtUserDefined03.Change += new EventHandler(action.DoDataChange);
				edtUserDefined04.Change += new EventHandler(action.DoDataChange);
				edtUserDefined05.Change += new EventHandler(action.DoDataChange);
				edtUserDefined06.Change += new EventHandler(action.DoDataChange);
				edtUserDefined07.Change += new EventHandler(action.DoDataChange);
				edtUserDefined08.Change += new EventHandler(action.DoDataChange);
				edtUserDefined09.Change += new EventHandler(action.DoDataChange);
				edtUserDefined10.Change += new EventHandler(action.DoDataChange);
				edtUserDefined11.Change += new EventHandler(action.DoDataChange);
				edtUserDefined12.Change += new EventHandler(action.DoDataChange);
				edtUserDefined13.Change += new EventHandler(action.DoDataChange);
				edtUserDefined14.Change += new EventHandler(action.DoDataChange);
				edtUserDefined15.Change += new EventHandler(action.DoDataChange);
				edtUserDefined16.Change += new EventHandler(action.DoDataChange);
				// The two grids share the Change and ContextMenu handlers, but each has its own
				// CellBeginEdit handler, so begin-edit behaviour can differ between MainGrid and
				// OtherGrid.
				MainGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoMainGridCellBeginEdit);
				MainGrid.Change += new EventHandler(action.DoDataChange);
				MainGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);
				OtherGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoOtherGridCellBeginEdit);
				OtherGrid.Change += new EventHandler(action.DoDataChange);
				OtherGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);
		}

		#endregion Tool Methods
    }
}
