/*
 * Sets up an accountant check screen for bills. InitializeAction looks up a hidden query-parameter
 * field, the print button and print action, three toolbar buttons, a condition label and the grid
 * by name. It then hands the check-condition, btnHelp and close clicks to AccountantCheckAction
 * handlers.
 */
namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;


    /// 单据会计审核
    public class AccountantCheckForm : Form
    {

        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnCheckCond;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid grid;

        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // Lookups come first so that every field is set before the subscriptions below
            // dereference it.
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnCheckCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCheckCond");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // A mismatched Action type makes this cast throw. Each += adds one more handler, so
            // running InitializeAction twice would fire each handler twice per click.
            AccountantCheckAction action = ((AccountantCheckAction)(this.Action));
            this.btnCheckCond.Click += new System.EventHandler(action.BtnCheckCondClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
        }
    }
}
