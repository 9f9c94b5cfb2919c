/*
 * Binds the selector form's named layout controls to fields and hands each subscribed event to
 * FactStockBillByVchTypeAction. InitializeAction looks each control up by its layout name, then
 * casts Action and attaches its handlers. These cover loading, the four toolbar buttons, the
 * quantity checkbox, master grid selection, the selection columns of both grids and the display
 * text of the detail grid's number column. Selection changes in either grid therefore go straight
 * to the action, which holds the logic.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Carpa.Net;
using ClientCommonLibrary.Common;
using CommonServer.Bills.BillByVchTypeSelecor;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
	/// <summary>
	/// 公共业务单据选单
	/// </summary>
	public class FactStockBillByVchTypeForm : Form
    {

        internal HiddenField retRecords;
        internal CMToolButton btnQuery;
        internal CMToolButton btnPitch;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnClose;
        internal CMTitleLable lTitle;
        internal Label lblCondition;
        internal CheckBox showQty;
        internal CMXWGrid ndxGrid;
        internal CMXWGrid detailGrid;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			retRecords = this.GetControl<HiddenField>("retRecords");
			btnQuery = this.GetControl<CMToolButton>("btnQuery");
			btnPitch = this.GetControl<CMToolButton>("btnPitch");
			btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
			btnClose = this.GetControl<CMToolButton>("btnClose");
			lTitle = this.GetControl<CMTitleLable>("lTitle");
			lblCondition = this.GetControl<Label>("lblCondition");
			showQty = this.GetControl<CheckBox>("showQty");
			ndxGrid = this.GetControl<CMXWGrid>("ndxGrid");
			// The selection and number columns are fetched into locals only so their events can be
			// wired; no field keeps them.
			var __卍ndxGrid卍multiSelectColumn1 = this.GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
			detailGrid = this.GetControl<CMXWGrid>("detailGrid");
			var __卍detailGrid卍multiSelectColumn1 = this.GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
			var __卍detailGrid卍xWExpressionNumberColumn1 = this.GetControl<XWExpressionNumberColumn>("__卍detailGrid卍xWExpressionNumberColumn1");
			// The cast requires the page's Action to be a FactStockBillByVchTypeAction; any other
			// type throws InvalidCastException here, before any handler is attached.
			var action = (FactStockBillByVchTypeAction)this.Action;
			this.Loading += action.DoLoading;
			btnQuery.Click += action.BtnQueryConditonClick;
			btnPitch.Click += action.DoBtnSeleceClassClick;
			btnRefresh.Click += action.BtnRefreshClick;
			btnClose.Click += action.BtnCloseClick;
			showQty.Change += action.DoCheckBoxClcik;
			ndxGrid.SelectionChanged += action.DoSelectionChanged;
			__卍ndxGrid卍multiSelectColumn1.Change += action.DoSelectChange;
			__卍detailGrid卍multiSelectColumn1.Change += action.OnDetailGridChanged;
			__卍detailGrid卍xWExpressionNumberColumn1.GetDisplayText += action.DoGetDisplayText;
		}
		
	}
}
