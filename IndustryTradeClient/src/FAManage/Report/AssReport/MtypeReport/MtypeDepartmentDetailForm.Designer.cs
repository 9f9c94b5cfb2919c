using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport {
    public class MtypeDepartmentDetailForm : Form {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton gbtnViewVoucher;
        internal CMToolButton gbtnSummery;
        internal CMToolButton gbtnHelp;
        internal CMToolButton gbtnClose;
        internal CMTitleLable lblTitle;
        internal DropDownEdit edtViewType;
        internal DropDownEdit edtQueryType;
        internal XWSelectorEdit edtAtype;
        internal Label lblCondition;
        internal CMXWGrid mainGrid;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction() {
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.gbtnViewVoucher = this.GetControl<CMToolButton>("gbtnViewVoucher");
            this.gbtnSummery = this.GetControl<CMToolButton>("gbtnSummery");
            this.gbtnHelp = this.GetControl<CMToolButton>("gbtnHelp");
            this.gbtnClose = this.GetControl<CMToolButton>("gbtnClose");
            this.lblTitle = this.GetControl<CMTitleLable>("lblTitle");
            this.edtViewType = this.GetControl<DropDownEdit>("edtViewType");
            this.edtQueryType = this.GetControl<DropDownEdit>("edtQueryType");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.mainGrid = this.GetControl<CMXWGrid>("mainGrid");
            var action = ((MtypeDepartmentDetailAction)(this.Action));
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.mainGrid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
