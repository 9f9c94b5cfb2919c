/*
 * Connects the controls of a product information form to the handlers of its PtypeInfoAction.
 * InitializeAction looks up each control by its key, either into a field or, for grid columns and
 * three buttons, into a local, and then casts the form's Action to PtypeInfoAction and subscribes
 * its methods to form, editor, grid-column and button events. All behaviour lives in the action's
 * handlers. The lookups come first because the handlers are attached to the instances those
 * lookups return.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.BaseTypeInfo
{
	/// <summary>
	/// Inherits Form, which supplies GetControl, the Action instance and the Loading, Loaded and
	/// Closing events used in InitializeAction.
	/// </summary>
	public class PtypeInfoForm : Galbenia.Windows.Controls.Form
	{
		/// <summary>
		/// Every control field stays null until InitializeAction assigns it, using the field's own
		/// name as the lookup key. Internal access lets other types in this assembly read these
		/// controls directly.
		/// </summary>
		internal Galbenia.Windows.Controls.HiddenField hfParid;

		internal Galbenia.Windows.Controls.HiddenField hfTypeId;

		internal Galbenia.Windows.Controls.HPanel vpanel;

		internal Galbenia.Windows.Controls.TextEdit tUserCode;

		internal Galbenia.Windows.Controls.TextEdit tFullName;

		internal CMImageButton btnAttch;

		internal CMQRCodeImageButton btnQRCode;

		internal Galbenia.Windows.Controls.PageControl pcMain;

		internal Galbenia.Windows.Controls.TextEdit tNamepy;

		internal Galbenia.Windows.Controls.TextEdit tName;

		internal Galbenia.Windows.Controls.XWSelectorEdit goodsPropId;

		internal Galbenia.Windows.Controls.DropDownEdit ddpCostMode;

		internal Galbenia.Windows.Controls.TextEdit txtStandard;

		internal Galbenia.Windows.Controls.TextEdit txtType;

		internal Galbenia.Windows.Controls.XWSelectorEdit edtBrand;

		internal Galbenia.Windows.Controls.TextEdit txtArea;

		internal Galbenia.Windows.Controls.DropDownEdit unitOther;

		internal Galbenia.Windows.Controls.XWSelectorEdit edtBtype;

		internal Galbenia.Windows.Controls.XWSelectorEdit edtKtype;

		internal Galbenia.Windows.Controls.XWSelectorEdit edtWorkShop;

		internal Galbenia.Windows.Controls.CheckBox chkBlockNo;

		internal Galbenia.Windows.Controls.CheckBox chkProdate;

		internal Galbenia.Windows.Controls.CheckBox chkTakeOut;

		internal Galbenia.Windows.Controls.CheckBox chkSerialNum;

		internal Galbenia.Windows.Controls.NumberEdit edtrefprice;

		internal Galbenia.Windows.Controls.NumberEdit edtCostPrice;

		/// <summary>
		/// These two text editors sit beside the numeric price editors edtrefprice and
		/// edtCostPrice, but InitializeAction wires no events to them.
		/// </summary>
		internal Galbenia.Windows.Controls.TextEdit edtTempRefPrice;

		internal Galbenia.Windows.Controls.TextEdit edtTempCostPrice;

		internal Galbenia.Windows.Controls.CheckBox cbTaxPrice;

		internal Galbenia.Windows.Controls.DropDownEdit edtTaxRate;

		/// <summary>
		/// Its five columns are not kept as fields. InitializeAction fetches them as locals only to
		/// attach change and double-click handlers.
		/// </summary>
		internal CMXWGrid priceGrid;

		internal Galbenia.Windows.Controls.Label lblUnitDisplay;

		internal Galbenia.Windows.Controls.NumberEdit edtShelfLife;

		internal Galbenia.Windows.Controls.NumberEdit edtSafeQty;

		internal Galbenia.Windows.Controls.NumberEdit edtSafeDay;

		internal Galbenia.Windows.Controls.CheckBox chkCostom1;

		internal Galbenia.Windows.Controls.XWSelectorEdit edtCustom1;

		internal Galbenia.Windows.Controls.CheckBox chkCostom2;

		internal Galbenia.Windows.Controls.XWSelectorEdit edtCustom2;

		internal Galbenia.Windows.Controls.CheckBox chkCostom3;

		internal Galbenia.Windows.Controls.XWSelectorEdit edtCustom3;

		internal Galbenia.Windows.Controls.CheckBox chkCostom4;

		internal Galbenia.Windows.Controls.XWSelectorEdit edtCustom4;

		internal Galbenia.Windows.Controls.NumberEdit edtBeforeDay;

		internal Galbenia.Windows.Controls.HPanel pnlAttributes;

		internal Galbenia.Windows.Controls.CheckBox chkPurchase;

		internal Galbenia.Windows.Controls.CheckBox chkProduce;

		internal Galbenia.Windows.Controls.CheckBox chkConsign;

		internal Galbenia.Windows.Controls.HPanel pnlGJType;

		internal Galbenia.Windows.Controls.ButtonEdit edtGJType;

		internal Galbenia.Windows.Controls.MemoEdit tComment;

		internal CMDBImage btnImage1;

		internal CMDBImage btnImage2;

		internal CMDBImage btnImage3;

		internal Galbenia.Windows.Controls.HPanel imageButtons;

		internal Galbenia.Windows.Controls.TextEdit txtComment1;

		internal Galbenia.Windows.Controls.TextEdit txtComment2;

		internal Galbenia.Windows.Controls.TextEdit txtComment3;

		internal Galbenia.Windows.Controls.TextEdit txtComment4;

		internal Galbenia.Windows.Controls.TextEdit txtComment5;

		internal Galbenia.Windows.Controls.TextEdit txtComment6;

		internal Galbenia.Windows.Controls.TextEdit txtComment7;

		internal Galbenia.Windows.Controls.TextEdit txtComment8;

		/// <summary>
		/// Fetched in InitializeAction but given no event handler there, unlike ckbStop.
		/// </summary>
		internal Galbenia.Windows.Controls.CheckBox ckbCopy;

		internal Galbenia.Windows.Controls.CheckBox ckbStop;

		internal Galbenia.Windows.Controls.HPanel pageButtons;

		internal CMImageButton first;

		internal CMImageButton prior;

		internal CMImageButton next;

		internal CMImageButton last;

		/// <summary>
		/// The print button and its report action are looked up but get no subscriptions in
		/// InitializeAction.
		/// </summary>
		internal Galbenia.Windows.Controls.XWPrintButton btnPrint;

		internal CMReportAction printAction;

		internal Galbenia.Windows.Controls.Button sure;

		internal CancelButton btnCancel;

		/// <summary>
		/// Unlike btnCancel, this close button gets no Click handler in InitializeAction.
		/// </summary>
		internal CloseButton btnColse;

		/// <summary>
		/// Looked up but given no events in InitializeAction.
		/// </summary>
		internal CMXWGrid grid;

		/// <summary>
		/// Runs the lookups before the subscriptions, because every += below needs a non-null
		/// control. Each call adds another subscription to every event, so calling this twice on
		/// one form would make each handler run twice per event.
		/// </summary>
		protected override void InitializeAction()
		{
			// Each key matches the field name, so renaming a control in the layout means changing
			// both the key here and the field.
			this.hfParid = base.GetControl<HiddenField>("hfParid");
			this.hfTypeId = base.GetControl<HiddenField>("hfTypeId");
			this.vpanel = base.GetControl<HPanel>("vpanel");
			this.tUserCode = base.GetControl<TextEdit>("tUserCode");
			this.tFullName = base.GetControl<TextEdit>("tFullName");
			this.btnAttch = base.GetControl<CMImageButton>("btnAttch");
			this.btnQRCode = base.GetControl<CMQRCodeImageButton>("btnQRCode");
			this.pcMain = base.GetControl<PageControl>("pcMain");
			this.tNamepy = base.GetControl<TextEdit>("tNamepy");
			this.tName = base.GetControl<TextEdit>("tName");
			this.goodsPropId = base.GetControl<XWSelectorEdit>("goodsPropId");
			this.ddpCostMode = base.GetControl<DropDownEdit>("ddpCostMode");
			this.txtStandard = base.GetControl<TextEdit>("txtStandard");
			this.txtType = base.GetControl<TextEdit>("txtType");
			this.edtBrand = base.GetControl<XWSelectorEdit>("edtBrand");
			this.txtArea = base.GetControl<TextEdit>("txtArea");
			this.unitOther = base.GetControl<DropDownEdit>("unitOther");
			this.edtBtype = base.GetControl<XWSelectorEdit>("edtBtype");
			this.edtKtype = base.GetControl<XWSelectorEdit>("edtKtype");
			this.edtWorkShop = base.GetControl<XWSelectorEdit>("edtWorkShop");
			this.chkBlockNo = base.GetControl<CheckBox>("chkBlockNo");
			this.chkProdate = base.GetControl<CheckBox>("chkProdate");
			this.chkTakeOut = base.GetControl<CheckBox>("chkTakeOut");
			this.chkSerialNum = base.GetControl<CheckBox>("chkSerialNum");
			this.edtrefprice = base.GetControl<NumberEdit>("edtrefprice");
			this.edtCostPrice = base.GetControl<NumberEdit>("edtCostPrice");
			this.edtTempRefPrice = base.GetControl<TextEdit>("edtTempRefPrice");
			this.edtTempCostPrice = base.GetControl<TextEdit>("edtTempCostPrice");
			this.cbTaxPrice = base.GetControl<CheckBox>("cbTaxPrice");
			this.edtTaxRate = base.GetControl<DropDownEdit>("edtTaxRate");
			this.priceGrid = base.GetControl<CMXWGrid>("priceGrid");
			// The column keys are used exactly as written. These locals fall out of scope when the
			// method returns, and only the handlers subscribed to them below keep doing work.
			TextColumn column = base.GetControl<TextColumn>("__卍priceGrid卍textColumn1");
			CheckBoxColumn column2 = base.GetControl<CheckBoxColumn>("__卍priceGrid卍checkBoxColumn1");
			CheckBoxColumn column3 = base.GetControl<CheckBoxColumn>("__卍priceGrid卍checkBoxColumn2");
			CheckBoxColumn column4 = base.GetControl<CheckBoxColumn>("__卍priceGrid卍checkBoxColumn3");
			XWNumberColumn column5 = base.GetControl<XWNumberColumn>("__卍priceGrid卍xWNumberColumn1");
			this.lblUnitDisplay = base.GetControl<Label>("lblUnitDisplay");
			this.edtShelfLife = base.GetControl<NumberEdit>("edtShelfLife");
			this.edtSafeQty = base.GetControl<NumberEdit>("edtSafeQty");
			this.edtSafeDay = base.GetControl<NumberEdit>("edtSafeDay");
			this.chkCostom1 = base.GetControl<CheckBox>("chkCostom1");
			this.edtCustom1 = base.GetControl<XWSelectorEdit>("edtCustom1");
			this.chkCostom2 = base.GetControl<CheckBox>("chkCostom2");
			this.edtCustom2 = base.GetControl<XWSelectorEdit>("edtCustom2");
			this.chkCostom3 = base.GetControl<CheckBox>("chkCostom3");
			this.edtCustom3 = base.GetControl<XWSelectorEdit>("edtCustom3");
			this.chkCostom4 = base.GetControl<CheckBox>("chkCostom4");
			this.edtCustom4 = base.GetControl<XWSelectorEdit>("edtCustom4");
			this.edtBeforeDay = base.GetControl<NumberEdit>("edtBeforeDay");
			this.pnlAttributes = base.GetControl<HPanel>("pnlAttributes");
			this.chkPurchase = base.GetControl<CheckBox>("chkPurchase");
			this.chkProduce = base.GetControl<CheckBox>("chkProduce");
			this.chkConsign = base.GetControl<CheckBox>("chkConsign");
			this.pnlGJType = base.GetControl<HPanel>("pnlGJType");
			this.edtGJType = base.GetControl<ButtonEdit>("edtGJType");
			this.tComment = base.GetControl<MemoEdit>("tComment");
			this.btnImage1 = base.GetControl<CMDBImage>("btnImage1");
			this.btnImage2 = base.GetControl<CMDBImage>("btnImage2");
			this.btnImage3 = base.GetControl<CMDBImage>("btnImage3");
			this.imageButtons = base.GetControl<HPanel>("imageButtons");
			// These three buttons get the same handlers as the AddClick, SaveAsClick and DelClick
			// events of each image control, so they trigger the same add, save-as and delete
			// actions.
			Button button = base.GetControl<Button>("__button1");
			Button button2 = base.GetControl<Button>("__button2");
			Button button3 = base.GetControl<Button>("__button3");
			this.txtComment1 = base.GetControl<TextEdit>("txtComment1");
			this.txtComment2 = base.GetControl<TextEdit>("txtComment2");
			this.txtComment3 = base.GetControl<TextEdit>("txtComment3");
			this.txtComment4 = base.GetControl<TextEdit>("txtComment4");
			this.txtComment5 = base.GetControl<TextEdit>("txtComment5");
			this.txtComment6 = base.GetControl<TextEdit>("txtComment6");
			this.txtComment7 = base.GetControl<TextEdit>("txtComment7");
			this.txtComment8 = base.GetControl<TextEdit>("txtComment8");
			this.ckbCopy = base.GetControl<CheckBox>("ckbCopy");
			this.ckbStop = base.GetControl<CheckBox>("ckbStop");
			this.pageButtons = base.GetControl<HPanel>("pageButtons");
			this.first = base.GetControl<CMImageButton>("first");
			this.prior = base.GetControl<CMImageButton>("prior");
			this.next = base.GetControl<CMImageButton>("next");
			this.last = base.GetControl<CMImageButton>("last");
			this.btnPrint = base.GetControl<XWPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.sure = base.GetControl<Button>("sure");
			this.btnCancel = base.GetControl<CancelButton>("btnCancel");
			this.btnColse = base.GetControl<CloseButton>("btnColse");
			this.grid = base.GetControl<CMXWGrid>("grid");
			// The cast throws InvalidCastException if Action is not a PtypeInfoAction. Every
			// subscription below depends on it succeeding.
			PtypeInfoAction action = (PtypeInfoAction)this.Action;
			// Form lifecycle hooks: DoLoading runs on Loading, DoFromLoaded on Loaded, and
			// DoClosing gets CancelEventArgs, so it can set Cancel to keep the form open.
			base.Loading += new EventHandler(action.DoLoading);
			base.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClosing);
			base.Loaded += new EventHandler(action.DoFromLoaded);
			// DoFullNameLostFocus runs when focus leaves the full-name editor.
			this.tFullName.LostFocus += new EventHandler(action.DoFullNameLostFocus);
			this.btnAttch.Click += new EventHandler(action.DoAttchClick);
			// Tab selection, cost-mode changes and the block-number checkbox each have their own
			// handler.
			this.pcMain.Selected += new EventHandler(action.OnPageSelected);
			this.ddpCostMode.Change += new EventHandler(action.OnCostModeChanged);
			this.chkBlockNo.Click += new EventHandler(action.OnBlockNoClick);
			// The reference price gets both a Change handler and a LostFocus handler. The cost
			// price gets only LostFocus, which it shares with the reference price through
			// DoPriceExit, so that handler serves two editors.
			this.edtrefprice.Change += new EventHandler(action.DoRefPriceChange);
			this.edtrefprice.LostFocus += new EventHandler(action.DoPriceExit);
			this.edtCostPrice.LostFocus += new EventHandler(action.DoPriceExit);
			// DoCellBeginEdit runs before any cell of the price grid enters edit mode.
			this.priceGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
			// The text column and the number column share DoColumnChange, and the text column also
			// has DoUnitDoubleClick, so that change handler serves two different columns.
			column.Change += new EventHandler<ColumnChangeEventArgs>(action.DoColumnChange);
			column.DoubleClick += new EventHandler(action.DoUnitDoubleClick);
			// All three checkbox columns route to the one DoCheckBoxColumnChange handler.
			column2.Change += new EventHandler<ColumnChangeEventArgs>(action.DoCheckBoxColumnChange);
			column3.Change += new EventHandler<ColumnChangeEventArgs>(action.DoCheckBoxColumnChange);
			column4.Change += new EventHandler<ColumnChangeEventArgs>(action.DoCheckBoxColumnChange);
			column5.Change += new EventHandler<ColumnChangeEventArgs>(action.DoColumnChange);
			// Shelf life, safe quantity, safe days and edtBeforeDay all share DoNumberLostFocus
			// when focus leaves them.
			this.edtShelfLife.LostFocus += new EventHandler(action.DoNumberLostFocus);
			this.edtSafeQty.LostFocus += new EventHandler(action.DoNumberLostFocus);
			this.edtSafeDay.LostFocus += new EventHandler(action.DoNumberLostFocus);
			// Each custom checkbox has its own click handler, unlike the shared handlers above.
			this.chkCostom1.Click += new EventHandler(action.chkCostom1Click);
			this.chkCostom2.Click += new EventHandler(action.chkCostom2Click);
			this.chkCostom3.Click += new EventHandler(action.chkCostom3Click);
			this.chkCostom4.Click += new EventHandler(action.chkCostom4Click);
			this.edtBeforeDay.LostFocus += new EventHandler(action.DoNumberLostFocus);
			// ButtonClick fires from the editor's embedded button, not from typing in it.
			this.edtGJType.ButtonClick += new EventHandler(action.edtGJTypeClick);
			// All three image controls get the same six subscriptions, so each handler serves
			// every image slot.
			this.btnImage1.Click += new EventHandler(action.ImageButton_OnClick);
			this.btnImage1.DoubleClick += new EventHandler(action.ImageButton_OnDoubleClick);
			// PreviewClick is routed to the double-click handler, so previewing and
			// double-clicking an image do the same thing.
			this.btnImage1.PreviewClick += new EventHandler(action.ImageButton_OnDoubleClick);
			this.btnImage1.AddClick += new EventHandler(action.DoImageManage);
			this.btnImage1.SaveAsClick += new EventHandler(action.DoSaveAsClick);
			this.btnImage1.DelClick += new EventHandler(action.DoDeleteClick);
			this.btnImage2.Click += new EventHandler(action.ImageButton_OnClick);
			this.btnImage2.DoubleClick += new EventHandler(action.ImageButton_OnDoubleClick);
			this.btnImage2.PreviewClick += new EventHandler(action.ImageButton_OnDoubleClick);
			this.btnImage2.AddClick += new EventHandler(action.DoImageManage);
			this.btnImage2.SaveAsClick += new EventHandler(action.DoSaveAsClick);
			this.btnImage2.DelClick += new EventHandler(action.DoDeleteClick);
			this.btnImage3.Click += new EventHandler(action.ImageButton_OnClick);
			this.btnImage3.DoubleClick += new EventHandler(action.ImageButton_OnDoubleClick);
			this.btnImage3.PreviewClick += new EventHandler(action.ImageButton_OnDoubleClick);
			this.btnImage3.AddClick += new EventHandler(action.DoImageManage);
			this.btnImage3.SaveAsClick += new EventHandler(action.DoSaveAsClick);
			this.btnImage3.DelClick += new EventHandler(action.DoDeleteClick);
			// These plain buttons reuse the image controls' add, save-as and delete handlers.
			button.Click += new EventHandler(action.DoImageManage);
			button2.Click += new EventHandler(action.DoSaveAsClick);
			button3.Click += new EventHandler(action.DoDeleteClick);
			// Only ckbStop gets a click handler here; ckbCopy is read without events.
			this.ckbStop.Click += new EventHandler(action.DoStopClick);
			// The first, prior, next and last buttons each call their own handler on the action.
			this.first.Click += new EventHandler(action.DoFirstClick);
			this.prior.Click += new EventHandler(action.DoPriorClick);
			this.next.Click += new EventHandler(action.DoNextClick);
			this.last.Click += new EventHandler(action.DoLastClick);
			// DoCancel is attached to btnCancel's Click event in addition to whatever the
			// CancelButton type does on its own.
			this.sure.Click += new EventHandler(action.SureClick);
			this.btnCancel.Click += new EventHandler(action.DoCancel);
		}
	}
}
