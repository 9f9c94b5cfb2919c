/*
 * Fetches the controls of a report screen that has a month drop-down and a grid. It then wires the
 * close button, the month change and one grid column's change to a MoneyStreamIniAction.
 */
namespace IndustryTradeClient.FAManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;

    public class MoneyStreamIniForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        internal DropDownEdit cbxMonth;
        internal CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.cbxMonth = this.GetControl<DropDownEdit>("cbxMonth");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The number column is looked up by its own generated name instead of through the
            // grid. It is kept only in a local, because it is needed just to attach its Change
            // handler below.
            XWNumberColumn gridNumberColumn = this.GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");
            MoneyStreamIniAction action = ((MoneyStreamIniAction)(this.Action));
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.cbxMonth.Change += new System.EventHandler(action.DoMonthChange);
            gridNumberColumn.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.ChangeToTotal);
        }
    }
}
