/*
 * Attaches one PayManageAction handler, DoClick, to five image buttons that exist only as locals
 * in this method.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    public class PayManageForm : Form
    {
        protected override void InitializeAction()
        {
            ImageButton __imageButton1 = this.GetControl<ImageButton>("__imageButton1");
            ImageButton __imageButton2 = this.GetControl<ImageButton>("__imageButton2");
            ImageButton __imageButton3 = this.GetControl<ImageButton>("__imageButton3");
            ImageButton __imageButton4 = this.GetControl<ImageButton>("__imageButton4");
            ImageButton __imageButton5 = this.GetControl<ImageButton>("__imageButton5");
            // All five buttons share DoClick, so the subscription itself carries no button
            // identity, and the handler can only tell them apart by the sender it receives. Adding
            // a sixth button means fetching it and subscribing it here too.
            PayManageAction act = (PayManageAction)this.Action;
            __imageButton1.Click += new EventHandler(act.DoClick);
            __imageButton2.Click += new EventHandler(act.DoClick);
            __imageButton3.Click += new EventHandler(act.DoClick);
            __imageButton4.Click += new EventHandler(act.DoClick);
            __imageButton5.Click += new EventHandler(act.DoClick);
        }
    }
}
