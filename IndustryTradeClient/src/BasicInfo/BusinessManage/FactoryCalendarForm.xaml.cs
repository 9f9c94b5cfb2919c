/*
 * Stores the memorandum control and connects two buttons, found only by name, to
 * FactoryCalendarAction's BtnSet and BtnClose handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using System.Windows.Browser;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BasicInfo.BusinessManage;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public class FactoryCalendarForm : Form
    {
        internal Memorandum memorandum;

        protected override void InitializeAction()
        {
            this.memorandum = this.GetControl<Memorandum>("memorandum");
            // The two buttons are held only in locals, so after this method returns their Click
            // subscriptions are the only tie between them and the action.
            Galbenia.Windows.Controls.Button button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            IndustryTradeClient.BasicInfo.BusinessManage.FactoryCalendarAction action = (IndustryTradeClient.BasicInfo.BusinessManage.FactoryCalendarAction)this.Action;
            button1.Click += action.BtnSet;
            button2.Click += action.BtnClose;
        }
    }
}
