/*
 * Looks up the bookName text box and the OK button by name and sends the button's Click to DoBtnOk
 * on the form's Action, cast to AccountNameAction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using IndustryTradeClient.FAManage.Report;

namespace IndustryTradeClient.FAManage.Report
{
    #region 界面事件

    /// <summary>
    /// AccountNameForm.xaml 的交互逻辑
    /// </summary>
    public class AccountNameForm : Form
    {
        #region stroyboard 自动生成的变量

        internal Galbenia.Windows.Controls.TextEdit bookName;
        internal Galbenia.Windows.Controls.Button btnOk;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.bookName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("bookName");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            // The explicit cast throws InvalidCastException if Action is another type, before the
            // Click handler is attached.
            AccountNameAction eventListener = ((AccountNameAction)(this.Action));
            this.btnOk.Click += new System.EventHandler(eventListener.DoBtnOk);
        }
        #endregion 自动生成的变量
    }

    #endregion 界面事件
}
