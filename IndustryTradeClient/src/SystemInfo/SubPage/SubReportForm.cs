/*
 * Fetches a panel, two images and a label, and routes the label's Click to a SubReportAction. The
 * panel and images stay in fields for the action.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    public class SubReportForm : Form
    {
        internal VPanel mainPanel;
        internal Image repImage1;
        internal Image repImage2;

        protected override void InitializeAction()
        {
            this.mainPanel = this.GetControl<VPanel>("mainPanel");
            this.repImage1 = this.GetControl<Image>("repImage1");
            // The label is local, so only its Click handler links it to the action.
            Label __label1 = this.GetControl<Label>("__label1");
            this.repImage2 = this.GetControl<Image>("repImage2");
            SubReportAction act = (SubReportAction)this.Action;
            __label1.Click += new EventHandler(act.DoLabelClick);
        }
    }
}
