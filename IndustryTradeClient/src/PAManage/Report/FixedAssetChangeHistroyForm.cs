/*
 * Binds a fixed-asset change history report to FixedAssetChangeHistroyAction. InitializeAction
 * fetches the hidden query parameters, print controls, toolbar buttons and grid by name. It then
 * subscribes the delete, voucher and close buttons plus two grid events. queryParams, btnPrint and
 * printAction are only stored.
 */
namespace IndustryTradeClient.PAManage.Report {
    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    using System.Windows.Controls;
    
    
    public class FixedAssetChangeHistroyForm : Form {
        internal HiddenField queryParams;

        internal CMToolPrintButton btnPrint;

        internal CMReportAction printAction;

        internal CMToolButton btnDelete;

        internal CMToolButton btnPZ;

        internal CMToolButton btnClose;

        internal CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.queryParams = base.GetControl<HiddenField>("queryParams");
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnDelete = base.GetControl<CMToolButton>("btnDelete");
            this.btnPZ = base.GetControl<CMToolButton>("btnPZ");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.grid = base.GetControl<CMXWGrid>("grid");
            FixedAssetChangeHistroyAction action = (FixedAssetChangeHistroyAction)(this.Action);
            this.btnDelete.Click += new System.EventHandler(action.Delete);
            // ViweVou is subscribed twice, here for btnPZ and below for a grid row double-click,
            // so both gestures run the same handler and a change to it affects both paths.
            this.btnPZ.Click += new System.EventHandler(action.ViweVou);
            this.btnClose.Click += new System.EventHandler(action.btnClose);
            this.grid.RowDoubleClick += new System.EventHandler(action.ViweVou);
            // RowRendering passes DataGridRowRenderingEventArgs, giving OnRowRender per-row
            // arguments as the grid draws each row.
            this.grid.RowRendering += new System.EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRender);
        }
    }
}
