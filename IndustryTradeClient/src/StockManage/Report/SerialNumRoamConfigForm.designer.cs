using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    public class SerialNumRoamConfigForm : Form
    {
        internal CMXWGrid grid;
        internal Button btnOK;
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.grid = this.GetControl<CMXWGrid>("grid");
            this.btnOK = this.GetControl<Button>("btnOK");
            SerialNumRoamConfigAction action = (SerialNumRoamConfigAction)this.Action;
            this.btnOK.Click += new System.EventHandler(action.SaveConfig);
        }
    }
}
