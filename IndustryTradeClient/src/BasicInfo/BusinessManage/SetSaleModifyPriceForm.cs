/*
 * Connects a small dialog with a panel and two buttons to a SetSaleModifyPriceAction, sending the
 * buttons' clicks and the form's Cancel event to the action.
 */
namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    using System;
    using System.Windows;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Diagnostics;

    public class SetSaleModifyPriceForm : Form
    {
        internal VPanel vpanel;

        /// <summary>
        /// Initializes the action.
        /// </summary>
        [DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.vpanel = this.GetControl<VPanel>("vpanel");
            // The buttons are kept only as locals, so no field refers to them afterwards;
            // __button1 runs DoSaveClick and __button2 runs DoCloseClick.
            Button button = this.GetControl<Button>("__button1");
            Button button1 = this.GetControl<Button>("__button2");
            SetSaleModifyPriceAction action = ((SetSaleModifyPriceAction)(this.Action));
            // Cancel carries CancelEventArgs, so DoCancelClick receives the cancel arguments along
            // with the event.
            this.Cancel += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoCancelClick);
            button.Click += new System.EventHandler(action.DoSaveClick);
            button1.Click += new System.EventHandler(action.DoCloseClick);
        }

        public SetSaleModifyPriceForm()
        {
        }
    }
}
