/*
 * Looks up each named control of the purchase bill-selection layout and connects its events to a
 * SelectBillBuyAction. The toolbar buttons run query, pitch, refresh and close. The order grid's
 * selection drives the details, and the two multi-select columns report check changes in the order
 * and detail grids. InitializeAction must run after the layout and Action exist, because it reads
 * controls by name and casts Action.
 */
using System;

using CommonClient.Bills.BillByVchTypeSelecor;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
	public class SelectBillBuyForm : Form
	{
		internal HiddenField retRecords;
		internal CMToolButton btnQuery;
		internal CMToolButton btnPitch;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnClose;
		internal CheckBox chkAdditional;
		internal Label lblCondition;
		internal CMXWGrid ndxGrid;
		internal CMXWGrid detailGrid;

		public SelectBillBuyForm()
		{
		}

		protected override void InitializeAction()
		{
			retRecords = GetControl<HiddenField>("retRecords");
			btnQuery = GetControl<CMToolButton>("btnQuery");
			btnPitch = GetControl<CMToolButton>("btnPitch");
			btnRefresh = GetControl<CMToolButton>("btnRefresh");
			btnClose = GetControl<CMToolButton>("btnClose");
			chkAdditional = GetControl<CheckBox>("chkAdditional");
			lblCondition = GetControl<Label>("lblCondition");
			ndxGrid = GetControl<CMXWGrid>("ndxGrid");
			// The multi-select columns are found by their generated names and kept only as locals,
			// since only their Change events are needed.
			MultiSelectColumn ndxSelectColumn = GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
			detailGrid = GetControl<CMXWGrid>("detailGrid");
			MultiSelectColumn detailSelectColumn = GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");

			// The cast fails if the form is paired with any other action type.
			SelectBillBuyAction action = (SelectBillBuyAction)base.Action;
			Loading += new EventHandler(action.DoLoading);
			btnQuery.Click += new EventHandler(action.BtnQueryConditonClick);
			btnPitch.Click += new EventHandler(action.DoBtnSeleceClassClick);
			btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
			btnClose.Click += new EventHandler(action.BtnCloseClick);
			chkAdditional.Click += new EventHandler(action.DochkAdditionalClick);
			ndxGrid.SelectionChanged += new EventHandler(action.DoSelectionChanged);
			ndxSelectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSelectChange);
			detailSelectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoDetailSelectChange);
		}
	}
	
}
