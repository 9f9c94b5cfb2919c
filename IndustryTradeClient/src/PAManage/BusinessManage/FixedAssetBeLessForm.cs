/*
 * Wires a toolbar-and-grid list screen to FixedAssetBeLessAction. The add, update, delete,
 * clear-date, help and close buttons each send their clicks to the action, and double-clicking a
 * grid row does the same as the update button. The print button, print action and hidden
 * queryParams field are stored as fields but get no handlers here.
 */
using System;
using Carpa;
using Galbenia.Windows;
using Galbenia.Windows.Controls;

using System.Windows;

namespace IndustryTradeClient.PAManage.BusinessManage {
	public class FixedAssetBeLessForm : Galbenia.Windows.Controls.Form
	{
		/// <summary>
		/// queryParams is a HiddenField, so it holds a value without showing it; nothing in this
		/// method reads or writes it.
		/// </summary>
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAdd;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnUpdate;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton ClearDate;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

		///<summary>
		///Initializes the Action of this form.
		///</summary>
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction() {
			this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.btnAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAdd");
			this.btnUpdate = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnUpdate");
			this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
			this.ClearDate = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("ClearDate");
			this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
			this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			// The cast throws InvalidCastException if Action is of another type.
			var thisAction = (FixedAssetBeLessAction)base.Action;
			btnAdd.Click += new System.EventHandler(thisAction.AddBeLess);
			btnUpdate.Click += new System.EventHandler(thisAction.UpdateBeLess);
			btnDelete.Click += new System.EventHandler(thisAction.DeleteBeLess);
			// ClearDate names both the button field and the action's handler; the handler is
			// resolved on thisAction, not on this form.
			ClearDate.Click += new System.EventHandler(thisAction.ClearDate);
			btnHelp.Click += new System.EventHandler(thisAction.HClick);
			// btnClose here is the action's method, which shares its name with the form's field
			// but belongs to the action.
			btnClose.Click += new System.EventHandler(thisAction.btnClose);
			// A row double-click and btnUpdate both go to UpdateBeLess, so the two paths run the
			// same handler.
			grid.RowDoubleClick += new System.EventHandler(thisAction.UpdateBeLess);
        }
	}
}
