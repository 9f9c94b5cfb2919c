using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.ReportManage.Report
{
	public class BillQueryForm : global::Galbenia.Windows.Controls.Form
	{
		internal global::Galbenia.Windows.Controls.HiddenField queryParams;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal global::Galbenia.Windows.Controls.Label lblCondition;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
		internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void InitializeAction()
		{
    // 实例化控件
    
    
    this.queryParams = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
    
    
    this.btnPrint = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
    
    
    this.printAction = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
    
    
    this.btnQueryCond = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
    
    
    this.btnRefresh = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
    
    
    this.btnView = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnView");
    
    
    this.btnHelp = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
    
    
    this.btnClose = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
    
    
    this.lblCondition = base.GetControl<global::Galbenia.Windows.Controls.Label>("lblCondition");
    
    
    this.GridOperation = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
    
    
    this.grid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
		}           
	}
}
