/*
 * Fetches a hidden queryParams field, a print button, a report action, two tool buttons, a label
 * and a grid, then attaches handlers to the condition and close buttons through
 * FixedAssetWorkTimeTotalAction. The grid, label, print button and report action get no handler
 * here. Each field is null until InitializeAction runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;


namespace IndustryTradeClient.PAManage.BusinessManage
{
    public class FixedAssetWorkTimeTotalForm : Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lbl;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");

            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            // Two statements share this line, assigning both printAction and btnCondition.
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction"); this.btnCondition = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCondition");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lbl = this.GetControl<Galbenia.Windows.Controls.Label>("lbl");

            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");

            FixedAssetWorkTimeTotalAction action = (FixedAssetWorkTimeTotalAction)this.Action;

            this.btnCondition.Click += new EventHandler(action.BtnQueryConditonClick);
            // action.btnClose is a member of the action, not this form's btnClose field, and the
            // two only share a name.
            this.btnClose.Click += new EventHandler(action.btnClose);
        }
    }
}
