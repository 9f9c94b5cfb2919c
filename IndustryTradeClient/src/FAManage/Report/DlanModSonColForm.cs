/*
 * Ties a form to DlanModSonColAction without declaring any control fields. Its InitializeAction
 * override only casts the form's Action to that type into a local and attaches no handlers. The
 * cast still throws InvalidCastException if Action has another type.
 */
namespace IndustryTradeClient.FAManage.Report
{
    #region Using Directives

    using System;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;

    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using IndustryTradeClient;

    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    #endregion
    public class DlanModSonColForm : Galbenia.Windows.Controls.Form
    {
        #region Initialization

        /// <summary>
        /// 初始化动作对象。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            DlanModSonColAction action = ((DlanModSonColAction)(this.Action));
        }
        #endregion
    }
}
