using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BasicInfo.Report {

	public class MtypeListForm : Form {
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnPrior;
		internal CMToolButton btnClassed;
		internal PopupMenu meSaveBase;
		internal CMToolButton btnModify;
		internal CMToolButton btnDelete;
		internal CMToolButton btnSubClass;
		internal PopupMenu meSaveSubBase;
		internal CMToolButton btnList;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Label lblClassPath;
		internal CMGridOperationTools GridOperation;
		internal TreeView BaseInfoTree;
		internal CMCheckBox chkExpandAll;
		internal CMXWGrid grid;

[System.Diagnostics.DebuggerNonUserCode]
protected override void InitializeAction()  {
  btnPrint  = GetControl<CMToolPrintButton>("btnPrint");
  printAction  = GetControl<CMReportAction>("printAction");
  btnRefresh  = GetControl<CMToolButton>("btnRefresh");
  btnPrior  = GetControl<CMToolButton>("btnPrior");
  btnClassed  = GetControl<CMToolButton>("btnClassed");
  meSaveBase  = GetControl<PopupMenu>("meSaveBase");
  var copyAddMenuItem  = GetControl<MenuItem>("__menuItem1");
  btnModify  = GetControl<CMToolButton>("btnModify");
  btnDelete  = GetControl<CMToolButton>("btnDelete");
  btnSubClass  = GetControl<CMToolButton>("btnSubClass");
  meSaveSubBase  = GetControl<PopupMenu>("meSaveSubBase");
  var copyCategoryMenuItem  = GetControl<MenuItem>("__menuItem2");
  btnList  = GetControl<CMToolButton>("btnList");
  btnHelp  = GetControl<CMToolButton>("btnHelp");
  btnClose  = GetControl<CMToolButton>("btnClose");
  lblClassPath  = GetControl<Label>("lblClassPath");
  GridOperation  = GetControl<CMGridOperationTools>("GridOperation");
  BaseInfoTree  = GetControl<TreeView>("BaseInfoTree");
  chkExpandAll  = GetControl<CMCheckBox>("chkExpandAll");
  grid  = GetControl<CMXWGrid>("grid");
  var action = (MtypeListAction)this.Action;
  this.Loaded += action.OnFormLoaded;
  this.btnRefresh.Click += action.BtnRefreshData;
  this.btnPrior.Click += action.DoPrior;
  this.btnClassed.Click += action.DoAdd;
  copyAddMenuItem.Click += action.DoCopyAdd;
  this.btnModify.Click += action.DoModify;
  this.btnDelete.Click += action.DoDelete;
  this.btnSubClass.Click += action.DoCategory;
  copyCategoryMenuItem.Click += action.DoCopyCategory;
  this.btnList.Click += action.DoListBase;
  this.btnHelp.Click += action.HClick;
  this.btnClose.Click += action.DoClose;
  this.GridOperation.GridFilterClick += action.DoFilterClick;
  this.GridOperation.GridLocateClick += action.DoLocateClick;
  this.GridOperation.GridRefreshClick += action.DoGridRefresh;
  this.BaseInfoTree.TreeNodeClick += action.OnTreeNodeClick;
  this.chkExpandAll.Click += action.OnExpandAllClick;
  this.grid.RefreshMenuClick += action.BtnRefreshData;
  this.grid.LayerChange += action.DoOnLayerChange;
  this.grid.RowDoubleClick += action.OnRowDblClick;
  this.grid.SelectionChanged += action.OnGridSelectionChanged;
  this.grid.GetRowNo += action.DoGetRowNo;
}
	}
}
