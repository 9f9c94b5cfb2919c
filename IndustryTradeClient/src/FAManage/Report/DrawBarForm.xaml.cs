/*
 * Stores the pnlChart block and casts Action to DrawBarAction without subscribing any handlers.
 * The cast still throws InvalidCastException if Action is of any other type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report
{
    public class DrawBarForm : Form
    {
        internal VBlock pnlChart;

        protected override void InitializeAction()
        {
            this.pnlChart = this.GetControl<VBlock>("pnlChart");
            IndustryTradeClient.FAManage.Report.DrawBarAction action = (IndustryTradeClient.FAManage.Report.DrawBarAction)this.Action;
        }
    }
}
