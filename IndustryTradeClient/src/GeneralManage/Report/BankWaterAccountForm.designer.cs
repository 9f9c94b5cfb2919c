using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class BankWaterAccountForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnAdd;
        internal CMToolButton btnModify;
        internal CMToolButton btnDelete;
        internal CMToolButton btnViewVoucher;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid grid;
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQueryCond = GetControl<CMToolButton>("btnQueryCond");
            btnAdd = GetControl<CMToolButton>("btnAdd");
            btnModify = GetControl<CMToolButton>("btnModify");
            btnDelete = GetControl<CMToolButton>("btnDelete");
            btnViewVoucher = GetControl<CMToolButton>("btnViewVoucher");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");

            BankWaterAccountAction action= (BankWaterAccountAction)Action;
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryCondClick);
            this.btnAdd.Click += new System.EventHandler(action.BtnAddClick);
            this.btnModify.Click += new System.EventHandler(action.BtnModifyClick);
            this.btnDelete.Click += new System.EventHandler(action.BtnDeleteClick);
            this.btnViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);

            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
            this.grid.CellRendering += new System.EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RowEnterPress += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoRowEnterPress);
        }

    }
}
