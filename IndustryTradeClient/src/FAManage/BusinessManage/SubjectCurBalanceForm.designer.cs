using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class SubjectCurBalanceForm : Form
    {
        Label lblAType;
        Label lblAssint;
        Label lblPeriod;
        Label lblUnit;
        internal Label lblCurrency;
        internal CMXWGrid grid;
        protected override void InitializeAction()
        {
            lblAType = GetControl<Label>("lblAType");
            lblAssint = GetControl<Label>("lblAssint");
            lblPeriod = GetControl<Label>("lblPeriod");
            lblUnit = GetControl<Label>("lblUnit");
            lblCurrency = GetControl<Label>("lblCurrency");
            grid = GetControl<CMXWGrid>("grid");
            XWNumberColumn spanColumn1 = GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");
            XWNumberColumn spanColumn2 = GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn2");
            XWNumberColumn spanColumn3 = GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn3");

            SubjectCurBalanceAction action = (SubjectCurBalanceAction)Action;
            this.grid.CellRendering += new System.EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            spanColumn1.GetDisplayText += new System.EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
            spanColumn2.GetDisplayText += new System.EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
            spanColumn3.GetDisplayText += new System.EventHandler<ColumnGetDisplayTextEventArgs>(action.OnGetDisplayText);
        }

    }
}
