#pragma warning disable 1591
namespace CommonClient.Bills.BillByVchTypeSelecor
{
	#region Using Directives
    
	using Galbenia.Windows.Controls;
	using Grasp.IndustryTrade.Controls.CMControls;

	#endregion
	public partial class CommissionJSSelectCommissionForm
	{
		internal Galbenia.Windows.Controls.HiddenField retRecords;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPitch;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal Galbenia.Windows.Controls.CheckBox chkShowSettled;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid ndxGrid;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid detailGrid;
		

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
			retRecords = GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
			btnQuery = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
			btnPitch = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitch");
			btnRefresh = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
			btnClose = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
			lblTitle = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
			lblCondition = GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
			chkShowSettled = GetControl<Galbenia.Windows.Controls.CheckBox>("chkShowSettled");
			ndxGrid = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("ndxGrid");
			Galbenia.Windows.Controls.MultiSelectColumn multiSelectColumn1 = GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
			Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn1 = GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍ndxGrid卍xWNumberColumn1");
			detailGrid = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("detailGrid");
			Galbenia.Windows.Controls.MultiSelectColumn multiSelectColumn2 = GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍detailGrid卍multiSelectColumn1");
			CommissionJSSelectCommissionAction action = (CommissionJSSelectCommissionAction)Action;
			btnQuery.Click += new System.EventHandler(action.BtnQueryConditonClick);
			btnPitch.Click += new System.EventHandler(action.DoBtnSeleceClassClick);
			btnClose.Click += new System.EventHandler(action.BtnCloseClick);
			chkShowSettled.Change += new System.EventHandler(action.DochkShowSettledChanged);
			ndxGrid.SelectionChanged += new System.EventHandler(action.DoSelectionChanged);
			multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoSelectChange);
			xWNumberColumn1.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoTotalColGetDisplayText);
			multiSelectColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoDetailSelectChange);
		}
	}
}
#pragma warning restore 1591
