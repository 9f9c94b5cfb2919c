using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report {
    public class EveryDayBookForm : Form {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnViewVoucher;
        internal CMToolButton btnSummart;
        internal CMToolButton btnAccount;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label unaccount;
        internal Label accounted;
        internal XWSelectorEdit atype;
        internal DropDownEdit Crash;
        internal Label blank;
        internal Label lblCondition;
        internal CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction() {
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnViewVoucher = this.GetControl<CMToolButton>("btnViewVoucher");
            this.btnSummart = this.GetControl<CMToolButton>("btnSummart");
            this.btnAccount = this.GetControl<CMToolButton>("btnAccount");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.unaccount = this.GetControl<Label>("unaccount");
            this.accounted = this.GetControl<Label>("accounted");
            this.atype = this.GetControl<XWSelectorEdit>("atype");
            this.Crash = this.GetControl<DropDownEdit>("Crash");
            this.blank = this.GetControl<Label>("blank");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn2 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn2");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn3 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn3");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn4 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn4");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn5 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn5");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn6 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn6");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn7 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn7");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn8 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn8");
            Galbenia.Windows.Controls.XWNumberColumn xWNumberColumn9 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn9");
            var action = ((EveryDayBookAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(action.DoBtnQuery);
            this.btnRefresh.Click += new System.EventHandler(action.DoBtnRefreshClick);
            this.btnViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
            this.btnSummart.Click += new System.EventHandler(action.DoBtnSummart);
            this.btnAccount.Click += new System.EventHandler(action.btnAccount_Click);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.atype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.OnATypeSelected);
            this.Crash.Change += new System.EventHandler(action.DoChangeCrash);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRenderingAccount);
            this.grid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRendering);
            xWNumberColumn1.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);
            xWNumberColumn2.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);
            xWNumberColumn3.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);
            xWNumberColumn4.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);
            xWNumberColumn5.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);
            xWNumberColumn6.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);
            xWNumberColumn7.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);
            xWNumberColumn8.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);
            xWNumberColumn9.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);
        }
    }
}
