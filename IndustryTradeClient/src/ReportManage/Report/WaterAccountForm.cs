/*
 * Declares WaterAccountForm, a Form whose internal fields hold typed references to its controls: a
 * hidden queryParams field, a print button with its CMReportAction, five toolbar buttons, a title
 * label, the ckShowRed checkbox, the ddlTypes drop-down, a condition label and a grid.
 */
namespace IndustryTradeClient.ReportManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class WaterAccountForm : Form
    {        
        internal HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnQueryCond;
        
        internal CMToolButton btnView;
        
        internal CMToolButton BtnCostCaculate;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal CMTitleLable lbTitle;
        
        internal CheckBox ckShowRed;
        
        internal DropDownEdit ddlTypes;
        
        internal Label lblCondition;
        
        internal CMXWGrid grid;
    }
}
