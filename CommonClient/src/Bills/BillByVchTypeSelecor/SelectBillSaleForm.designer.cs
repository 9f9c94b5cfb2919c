using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
	/// <summary>
	/// Controls of the sale bill pick-up form, wired to SelectBillSaleAction (the same layout as
	/// the purchase pick-up form, SelectBillBuyForm).
	/// </summary>
	public partial class SelectBillSaleForm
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
			MultiSelectColumn ndxSelectColumn = GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
			detailGrid = GetControl<CMXWGrid>("detailGrid");
			MultiSelectColumn detailSelectColumn = GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");

			SelectBillSaleAction action = (SelectBillSaleAction)base.Action;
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
