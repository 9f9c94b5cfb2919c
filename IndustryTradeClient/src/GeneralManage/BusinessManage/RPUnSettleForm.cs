/*
 * Routes the single button named "__button1" to RPUnSettleAction.OnUnSettleClick; that button is
 * held only in a local and gets no field.
 */
namespace IndustryTradeClient.GeneralManage.BusinessManage {
    using System;
    using Galbenia.Windows.Controls;
    using System.Windows;
    
    
    public class RPUnSettleForm : Form {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            Button button1 = base.GetControl<Button>("__button1");
            RPUnSettleAction action = (RPUnSettleAction)(this.Action);
            button1.Click += new System.EventHandler(action.OnUnSettleClick);
        }
    }
}
