/*
 * Binds a configuration dialog's grid and OK button, then routes the OK click to
 * GoodsStockFactDetailConfigAction.SaveConfig. The grid gets no handler here and is reached
 * through its internal field.
 */
namespace IndustryTradeClient.StockManage.Report {
    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    
    
    public class GoodsStockFactDetailConfigForm : Form {
        internal CMXWGrid grid;

        internal Button btnOK;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.grid = base.GetControl<CMXWGrid>("grid");
            this.btnOK = base.GetControl<Button>("btnOK");
            GoodsStockFactDetailConfigAction action = (GoodsStockFactDetailConfigAction)(this.Action);
            this.btnOK.Click += new System.EventHandler(action.SaveConfig);
        }
    }
}
