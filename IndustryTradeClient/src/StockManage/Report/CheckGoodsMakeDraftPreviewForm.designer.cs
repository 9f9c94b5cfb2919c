using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report {

	public class CheckGoodsMakeDraftPreviewForm : Form {
		internal CMToolButton btnBuildDraftAndLoad;
		internal PopupMenu pmBuildDraftAndLoad;
		internal MenuItem meBuildDraftAndLoad;
		internal MenuItem meBuildDraft;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal CMXWGrid grid;

[System.Diagnostics.DebuggerNonUserCode]
protected override void InitializeAction()  {
  btnBuildDraftAndLoad  = GetControl<CMToolButton>("btnBuildDraftAndLoad");
  pmBuildDraftAndLoad  = GetControl<PopupMenu>("pmBuildDraftAndLoad");
  meBuildDraftAndLoad  = GetControl<MenuItem>("meBuildDraftAndLoad");
  meBuildDraft  = GetControl<MenuItem>("meBuildDraft");
  btnClose  = GetControl<CMToolButton>("btnClose");
  lblCondition  = GetControl<Label>("lblCondition");
  grid  = GetControl<CMXWGrid>("grid");
  var action = (CheckGoodsMakeDraftPreviewAction)this.Action;
  this.Loaded += action.DoFormLoaded;
  this.btnBuildDraftAndLoad.Click += action.DobtnBuildDraftAndLoadClick;
  this.meBuildDraftAndLoad.Click += action.DobtnBuildDraftAndLoadClick;
  this.meBuildDraft.Click += action.DobtnBuildDraftClick;
  this.btnClose.Click += action.BtnCloseClick;
}
	}
}
