/*
 * Binds the form's named GAML controls to fields and routes their events to
 * BatchSelectSaleOrderAction. The action is cast from base.Action once and captured by each
 * delegate, so the form must be created with that action type. The buttons call handlers inherited
 * from the action's base class. The two grids' check columns and ndxGrid's selection feed the
 * action's detail refresh.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using System;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
	public class BatchSelectSaleOrderForm : Form
	{
		internal HiddenField retRecords;

		internal CMToolButton btnPitch;

		internal CMToolButton btnQuery;

		internal CMToolButton btnClose;

		internal Label lblCondition;

		internal CMXWGrid ndxGrid;

		internal CMXWGrid detailGrid;

		internal Label lblStatus;

		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		protected override void InitializeAction()
		{
			this.retRecords = base.GetControl<HiddenField>("retRecords");
			this.btnPitch = base.GetControl<CMToolButton>("btnPitch");
			this.btnQuery = base.GetControl<CMToolButton>("btnQuery");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.lblCondition = base.GetControl<Label>("lblCondition");
			this.ndxGrid = base.GetControl<CMXWGrid>("ndxGrid");
			// The check columns are looked up by their generated GAML names; they are used only to
			// wire handlers and are not kept as fields.
			MultiSelectColumn ndxSelectColumn = base.GetControl<MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
			this.detailGrid = base.GetControl<CMXWGrid>("detailGrid");
			MultiSelectColumn detailSelectColumn = base.GetControl<MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
			this.lblStatus = base.GetControl<Label>("lblStatus");
            // Throws InvalidCastException if the form's action is of another type.
            BatchSelectSaleOrderAction batchSelectSaleOrderAction = (BatchSelectSaleOrderAction)base.Action;
			base.Loading += delegate(object sender, EventArgs e)
			{
				batchSelectSaleOrderAction.DoLoading(sender, e);
			};
			this.btnPitch.Click += delegate(object sender, EventArgs e)
			{
				batchSelectSaleOrderAction.DoBtnSeleceClassClick(sender, e);
			};
			this.btnQuery.Click += delegate(object sender, EventArgs e)
			{
				batchSelectSaleOrderAction.BtnQueryConditonClick(sender, e);
			};
			this.btnClose.Click += delegate(object sender, EventArgs e)
			{
				batchSelectSaleOrderAction.BtnCloseClick(sender, e);
			};
			// The action's wheel debounce detaches and re-attaches this same handler.
			this.ndxGrid.SelectionChanged += batchSelectSaleOrderAction.DoSelectionChanged;
			// Checking a bill row refreshes the detail grid for that row's index, while checking a
			// detail row passes the current bill row to RefreshSelDlyOrder.
			ndxSelectColumn.Change += delegate(object sender, ColumnChangeEventArgs e)
			{
				batchSelectSaleOrderAction.DoSelectChange(sender, e);
			};
			detailSelectColumn.Change += delegate(object sender, ColumnChangeEventArgs e)
			{
				batchSelectSaleOrderAction.DoDetailSelectChange(sender, e);
			};
		}
	}
}
