/*
 * Binds a small dialog to SetSaleAutoPriceAction, which holds all the behaviour. When the base
 * form asks it to initialize its action, it looks up its panel and two buttons by name. It then
 * routes the form's Cancel event and both button clicks to handlers on that action.
 */
namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;

    #endregion

    public class SetSaleAutoPriceForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.VPanel vpanle;
        internal Galbenia.Windows.Controls.Button btnOk;
    
        #region Initialization

        /// <summary>
        /// 初始化动作对象。
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.vpanle = this.GetControl<Galbenia.Windows.Controls.VPanel>("vpanle");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            Galbenia.Windows.Controls.Button button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            SetSaleAutoPriceAction action = ((SetSaleAutoPriceAction)(this.Action));
            // Cancel carries CancelEventArgs, a standard type whose Cancel flag a handler can set.
            // DoCancelClick therefore gets a different signature from the two plain EventHandler
            // clicks below.
            this.Cancel += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoCancelClick);
            this.btnOk.Click += new System.EventHandler(action.DoSaveClick);
            button1.Click += new System.EventHandler(action.DoCloseClick);
        }
        #endregion
    }
}
