/*
 * Connects a buy-and-sale detail report configuration dialog: its grid and OK button are held in
 * fields, and the OK click goes to the action's SaveConfig.
 */
namespace IndustryTradeClient.ReportManage.Report
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;


    /// 进销存明细表配置
    public class BuyAndSaleDetailBillConfigForm : Form
    {

        internal CMXWGrid grid;
        internal Button btnOK;
        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            // The cast fails with InvalidCastException unless the form's Action is a
            // BuyAndSaleDetailBillConfigAction.
            BuyAndSaleDetailBillConfigAction action = ((BuyAndSaleDetailBillConfigAction)(this.Action));
            this.btnOK.Click += new System.EventHandler(action.SaveConfig);
        }
    }
}
