/*
 * Binds the voucher-import screen's named controls to typed fields and sends their events to the
 * ImportVoucherAction attached as this form's Action. InitializeAction first resolves each control
 * by its string name and then casts the action once and subscribes its handlers. All behaviour
 * therefore lives in the action, and this class only does lookup and wiring. The names passed to
 * GetControl must match the controls' names exactly, because the typed fields are filled only
 * through these lookups.
 */
using System;
using Carpa;
using Galbenia.Windows;
using Galbenia.Windows.Controls;

using System.Windows;

namespace IndustryTradeClient.FAManage.BusinessManage {
	public class ImportVoucherForm : Galbenia.Windows.Controls.Form
	{
		/// <summary>
		/// btnPrint, printAction, lbTitle, lbdCreate, lblRecordCount and lblCondition get no
		/// handler in this method; as internal fields they stay reachable from other code in the
		/// same assembly.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnAllSelect;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnAllCancel;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnUnite;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnQuery;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnInput;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnBill;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtHelp;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnClose;
		internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
		internal Galbenia.Windows.Controls.CheckBox chkFilterRed;
		internal Galbenia.Windows.Controls.DateEdit lbdCreate;
		internal Galbenia.Windows.Controls.CheckBox gcbBack;
		internal Galbenia.Windows.Controls.Label lblRecordCount;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;

		///<summary>
		///Initializes the Action of this form.
		///</summary>
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction() {
			// Lookups come before any subscription because a field is null until it is assigned,
			// and += on an unassigned field would throw NullReferenceException.
			this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.gbtnAllSelect = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnAllSelect");
			this.gbtnAllCancel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnAllCancel");
			this.gbtnUnite = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnUnite");
			this.gbtnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnQuery");
			this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
			this.gbtnInput = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnInput");
			this.gbtnBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnBill");
			this.gbtHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtHelp");
			this.gbtnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnClose");
			this.lbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
			this.chkFilterRed = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkFilterRed");
			this.lbdCreate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("lbdCreate");
            this.gcbBack = this.GetControl<Galbenia.Windows.Controls.CheckBox>("gcbBack");
			this.lblRecordCount = this.GetControl<Galbenia.Windows.Controls.Label>("lblRecordCount");
			this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
			this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
			// This column is looked up by its composite name and kept only in a local, so its
			// GetDisplayText subscription below is the only place the form touches it.
			Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍MainGrid卍xWNumberColumn1");
			
			// The explicit cast throws InvalidCastException if the form was given an action of
			// another type; every handler below is an instance method on this one object.
			var thisAction = (ImportVoucherAction)base.Action;
			
			// Each += adds a handler rather than replacing one, so running InitializeAction a
			// second time would make every click call its handler twice.
			gbtnAllSelect.Click += new System.EventHandler(thisAction.BtnAllSelectClick);
			gbtnAllCancel.Click += new System.EventHandler(thisAction.BtnAllCancelClick);
			gbtnUnite.Click += new System.EventHandler(thisAction.BtnUniteClick);
			gbtnQuery.Click += new System.EventHandler(thisAction.BtnQueryConditonClick);
			btnRefresh.Click += new System.EventHandler(thisAction.BtnRefresh);
			gbtnInput.Click += new System.EventHandler(thisAction.BtnInputClick);
			gbtnBill.Click += new System.EventHandler(thisAction.BtnViewBillClick);
			gbtHelp.Click += new System.EventHandler(thisAction.BtnHelpClick);
			gbtnClose.Click += new System.EventHandler(thisAction.BtnCloseClick);
			chkFilterRed.Click += new System.EventHandler(thisAction.chkFilterRedClick);
            gcbBack.Click += new System.EventHandler(thisAction.gcbBackClick);
			MainGrid.RowDoubleClick += new System.EventHandler(thisAction.MainGridDblClick);
			// CellRendering and GetDisplayText use the generic EventHandler<T>, so their handlers
			// receive typed event args rather than plain EventArgs.
			MainGrid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(thisAction.OnCellRendering);
			// The grid's refresh menu and the toolbar refresh button share BtnRefresh, so both
			// paths run the same code.
			MainGrid.RefreshMenuClick += new System.EventHandler(thisAction.BtnRefresh);
			xWNumberColumn1.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(thisAction.DoGetDisplayText);
}
	}
}
