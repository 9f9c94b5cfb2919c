/*
 * Binds the picker form's toolbar buttons, condition and status labels, grid and hidden result
 * field by name, then connects them to GetBookBillByStockNumberAction. Loading sets the grid's
 * column layout, the pick button and grid double-click select a row, and the other buttons open
 * the condition dialog, reload the grid or close the form. The action finds the same hidden field
 * by the name "retRecords" and stores the selection there.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using CommonServer.Bills.BillByStockNumberSelecor.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByStockNumberSelecor
{
	public class GetBookBillByStockNumberForm : Form
	{
		internal HiddenField retRecords;
		internal CMToolButton btnPitch;
		internal CMToolButton btnQuery;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal XWGrid ndxGrid;
		internal Label lblStatus;
		protected override void InitializeAction()
		{
			retRecords = base.GetControl<HiddenField>("retRecords");
			btnPitch = base.GetControl<CMToolButton>("btnPitch");
			btnQuery = base.GetControl<CMToolButton>("btnQuery");
			btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
			btnClose = base.GetControl<CMToolButton>("btnClose");
			lblCondition = base.GetControl<Label>("lblCondition");
			ndxGrid = base.GetControl<XWGrid>("ndxGrid");
			lblStatus = base.GetControl<Label>("lblStatus");
			GetBookBillByStockNumberAction action = (GetBookBillByStockNumberAction)Action;
			base.Loading += new EventHandler(action.DoLoading);
			btnPitch.Click += new EventHandler(action.DoBtnSeleceClassClick);
			btnQuery.Click += new EventHandler(action.BtnQueryConditonClick);
			btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
			btnClose.Click += new EventHandler(action.BtnCloseClick);
			ndxGrid.RowDoubleClick += new EventHandler(action.DoRowDoubleClick);
		}
	}
}
