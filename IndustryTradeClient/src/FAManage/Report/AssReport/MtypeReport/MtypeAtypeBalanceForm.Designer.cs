using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport {
    public class MtypeAtypeBalanceForm : Form {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnDetail;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CheckBox chkFilterZero;
        internal DropDownEdit ddeMode;
        internal XWSelectorEdit edtMtype;
        internal Label lblCondition;
        internal CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction() {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnDetail = this.GetControl<CMToolButton>("btnDetail");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.chkFilterZero = this.GetControl<CheckBox>("chkFilterZero");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.edtMtype = this.GetControl<XWSelectorEdit>("edtMtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");
            var action = ((MtypeAtypeBalanceAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnDetail.Click += new System.EventHandler(action.DoBtnDetailClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.chkFilterZero.Click += new System.EventHandler(action.DoCheckBoxClick);
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            this.edtMtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
