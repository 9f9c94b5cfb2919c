using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class VoucherLoadBillListForm : Form
    {
        CMToolPrintButton btnPrint;
        CMReportAction printAction;
        CMToolButton btnView;
        CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid grid;
        protected override void InitializeAction()
        {
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnView = GetControl<CMToolButton>("btnView");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");
            XWNumberColumn checkFlagColomn = GetControl<XWNumberColumn>("__卍grid卍xWNumberColumn1");

            VoucherLoadBillListAction action = (VoucherLoadBillListAction)Action;
            this.btnView.Click += new System.EventHandler(action.BtnViewBillClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
            this.grid.CellRendering += new System.EventHandler<DataGridCellRenderingEventArgs>(action.DoMainGridCellRendering);
            checkFlagColomn.GetDisplayText += new System.EventHandler<ColumnGetDisplayTextEventArgs>(action.DoGetDisplayText);
        }

    }
}
