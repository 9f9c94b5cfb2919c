/*
 * Report form over a grid whose rows offer a delete action and a voucher view. InitializeAction
 * binds the controls by layout name and casts Action to FixedAssetPrepareDevalueHistroyAction. It
 * then attaches that action's handlers to the delete, voucher and close buttons and to the grid's
 * double-click and row-rendering events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.PAManage.Report {
    public class FixedAssetPrepareDevalueHistroyForm : Galbenia.Windows.Controls.Form {
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPZ;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        public FixedAssetPrepareDevalueHistroyForm() {

        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnDelete = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnPZ = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPZ");
            this.btnClose = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.grid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast throws InvalidCastException unless Action is a
            // FixedAssetPrepareDevalueHistroyAction.
            FixedAssetPrepareDevalueHistroyAction a = (FixedAssetPrepareDevalueHistroyAction)this.Action;
            this.btnDelete.Click += new System.EventHandler(a.Delete);
            // ViewVou is attached here and to grid.RowDoubleClick. Clicking btnPZ and
            // double-clicking a row therefore run the same handler, with different senders.
            this.btnPZ.Click += new System.EventHandler(a.ViewVou);
            // The close handler is a member named btnClose on the action, separate from this
            // form's btnClose field.
            this.btnClose.Click += new System.EventHandler(a.btnClose);
            this.grid.RowDoubleClick += new System.EventHandler(a.ViewVou);
            // OnRowRender runs once per row as the grid draws it, with
            // DataGridRowRenderingEventArgs for that row.
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(a.OnRowRender);
        }
    }
}
