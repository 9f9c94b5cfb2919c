using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.IniData {

	public class IniArDetailForm : Form {
		internal HiddenField queryParams;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnCallBill;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;

[System.Diagnostics.DebuggerNonUserCode]
protected override void InitializeAction()  {
  queryParams  = GetControl<HiddenField>("queryParams");
  btnPrint  = GetControl<CMToolPrintButton>("btnPrint");
  printAction  = GetControl<CMReportAction>("printAction");
  btnQueryCond  = GetControl<CMToolButton>("btnQueryCond");
  btnRefresh  = GetControl<CMToolButton>("btnRefresh");
  btnCallBill  = GetControl<CMToolButton>("btnCallBill");
  btnHelp  = GetControl<CMToolButton>("btnHelp");
  btnClose  = GetControl<CMToolButton>("btnClose");
  lblCondition  = GetControl<Label>("lblCondition");
  GridOperation  = GetControl<CMGridOperationTools>("GridOperation");
  grid  = GetControl<CMXWGrid>("grid");
  var action = (IniArDetailAction)this.Action;
  this.Loading += action.DoLoading;
  this.btnQueryCond.Click += action.BtnQueryConditonClick;
  this.btnRefresh.Click += action.BtnRefreshData;
  this.btnCallBill.Click += action.DoViewBillClick;
  this.btnHelp.Click += action.HClick;
  this.btnClose.Click += action.BtnCloseClick;
  this.GridOperation.GridFilterClick += action.DoFilterClick;
  this.GridOperation.GridLocateClick += action.DoLocateClick;
  this.GridOperation.GridRefreshClick += action.DoGridRefresh;
  this.grid.RowDoubleClick += action.DoRowDoubleClick;
}
	}
}
