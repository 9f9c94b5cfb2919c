/*
 * Binds the purchase-invoice bill form's controls to typed fields and routes their events to a
 * BillBuyInvoiceAction. InitializeAction first looks up every control by name, then casts the
 * form's Action to that type, then attaches that action's handlers to form lifecycle events,
 * toolbar clicks, header editors and the grid. The handlers stay in the action object. The form
 * only does the wiring, so any logic change belongs in BillBuyInvoiceAction. Most data-bearing
 * editors share one DoDataChange handler. A few editors also get their own selection, focus or key
 * handlers.
 */
#pragma warning disable 1591



using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.BuyManage.Bills
{ 
	public partial class BillBuyInvoiceForm : Galbenia.Windows.Controls.Form
	{
		#region 控件
#pragma warning disable 169
		/// <summary>
		/// Six toolbar buttons, btnNew through btnLoadFromOther, are wired below. Each gets exactly
		/// one Click handler on the action.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnLoadFromOther;
		/// <summary>
		/// The view menu button, its popup menu and its menu item are looked up but get no handlers
		/// in InitializeAction.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
		internal Galbenia.Windows.Controls.PopupMenu pmView;
		internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
		/// <summary>
		/// The interface menu button and its popup menu, the print button and the report action are
		/// fetched in InitializeAction but get no handlers there.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;
		internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		/// <summary>
		/// btnClose is the only button in this group with a handler. Its Click goes to
		/// DobtnCloseClick, which is separate from the form's Closing handler.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		/// <summary>
		/// The title, the two images, the checkbox and the two labels are looked up but get no
		/// events here.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
		internal Galbenia.Windows.Controls.Image imgAudit;
		internal Galbenia.Windows.Controls.Image imgBillMark;
		internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
		internal Galbenia.Windows.Controls.Label lbPrintCount;
		/// <summary>
		/// The bill date gets two handlers: Change goes to the shared DoDataChange and LostFocus
		/// goes to DoBillDateLostFocus.
		/// </summary>
		internal Galbenia.Windows.Controls.DateEdit edtBillDate;
		/// <summary>
		/// The bill number's ButtonClick goes to DoedtBillNumberClick. Its text changes still go to
		/// DoDataChange.
		/// </summary>
		internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
		internal Galbenia.Windows.Controls.Label lbAuditor;
		/// <summary>
		/// The four XWSelectorEdit header fields (edtBType, edtEType, edtDType, edtMType) each pair
		/// Change with their own SelectorSelected handler. Only edtBType also handles SelectorInit.
		/// </summary>
		internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
		/// <summary>
		/// lbInvoiceMode is an editor type but gets no Change handler, unlike invoiceTotal and
		/// edtRelationBillNo.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMTextEdit lbInvoiceMode;
		internal Galbenia.Windows.Controls.NumberEdit invoiceTotal;
		internal Galbenia.Windows.Controls.TextEdit edtRelationBillNo;
		/// <summary>
		/// The image button strip is only looked up.
		/// </summary>
		internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
		/// <summary>
		/// The user-defined block itself gets no events. Its sixteen editors do.
		/// </summary>
		internal Galbenia.Windows.Controls.VBlock blkUserDefined;
		/// <summary>
		/// Editors 01 to 10 are SelectorEdit, 11 to 13 are DateEdit and 14 to 16 are NumberEdit.
		/// All sixteen send Change to DoDataChange, so the field type decides the input kind, not
		/// the handling.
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
		/// The main grid feeds the action with three events: cell begin-edit, change and context
		/// menu.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
		/// <summary>
		/// btnAuto and btnReJie are plain Buttons, not toolbar buttons, and each has its own Click
		/// handler.
		/// </summary>
		internal Galbenia.Windows.Controls.Button btnAuto;
		internal Galbenia.Windows.Controls.Button btnReJie;
#pragma warning restore 169
		#endregion

		/// <summary>
		/// The order matters. Every field is assigned before any += runs. A subscription on a field
		/// still null would throw a NullReferenceException. Because each line uses +=, running this
		/// method twice would attach every handler twice, and each event would then run its handler
		/// twice.
		/// </summary>
		protected override void InitializeAction()
		{
			// The string argument is the name the control is looked up by. Renaming a control
			// means changing both the string and the field together.
			this.btnNew = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
			this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
			this.btnCancel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
			this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
			this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
			this.btnLoadFromOther = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnLoadFromOther");
			this.btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
			this.pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
			this.meViewPrevBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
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
			this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
			this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
			this.lbInvoiceMode = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTextEdit>("lbInvoiceMode");
			this.invoiceTotal = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("invoiceTotal");
			this.edtRelationBillNo = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtRelationBillNo");
			this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
			this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
			this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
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
			this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
			this.btnAuto = this.GetControl<Galbenia.Windows.Controls.Button>("btnAuto");
			this.btnReJie = this.GetControl<Galbenia.Windows.Controls.Button>("btnReJie");
			// This is an explicit cast, so an Action of any other type throws an
			// InvalidCastException here, before any handler is attached.
			BillBuyInvoiceAction action = (BillBuyInvoiceAction)this.Action;
			// Closing passes CancelEventArgs, so DoFormCloseing can set Cancel to keep the form
			// open. Loading and Loaded give the action two separate points in startup.
			this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
			this.Loading += new System.EventHandler(action.DoFormLoading);
			this.Loaded += new System.EventHandler(action.DoFormLoaded);
			// Each toolbar button maps to one action method named Dobtn plus the button name plus
			// Click.
			this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
			this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
			this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
			this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
			this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
			this.btnLoadFromOther.Click += new System.EventHandler(action.DobtnLoadFromOtherClick);
			this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
			// DoDataChange is shared by the header editors, the user-defined editors and the grid.
			// It can tell the source only through its sender argument.
			this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
			this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
			this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
			this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
			this.edtBType.Change += new System.EventHandler(action.DoDataChange);
			// SelectorInit fires before the selector shows and goes to DoBtypeSelectorInit.
			// SelectorSelected goes to DoBTypeSelected once a choice is made.
			this.edtBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoBtypeSelectorInit);
			this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoBTypeSelected);
			this.edtEType.Change += new System.EventHandler(action.DoDataChange);
			this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
			this.edtDType.Change += new System.EventHandler(action.DoDataChange);
			this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
			this.invoiceTotal.Change += new System.EventHandler(action.DoDataChange);
			this.edtRelationBillNo.Change += new System.EventHandler(action.DoDataChange);
			this.edtMType.Change += new System.EventHandler(action.DoDataChange);
			this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
			// The summary selector is the only control with a key handler. It uses
			// System.Windows.Input.KeyEventArgs rather than a library-specific type.
			this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
			this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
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
			// CellBeginEdit gives DoCellBeginEdit the cell being edited. ContextMenu passes
			// DataGridContextMenuEventArgs to DoContextMenu.
			this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
			this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
			this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
			// These are the last subscriptions. Neither button depends on the grid wiring above.
			this.btnAuto.Click += new System.EventHandler(action.DobtnAutoClick);
			this.btnReJie.Click += new System.EventHandler(action.DobtnReJieClick);
		}
	}
}
