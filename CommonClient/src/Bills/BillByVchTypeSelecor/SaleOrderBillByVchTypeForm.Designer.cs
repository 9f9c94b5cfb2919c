namespace CommonClient.Bills.BillByVchTypeSelecor {
    #region 选择器
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Primitives;
    using Grasp.IndustryTrade.Controls.CMControls;

    public partial class SaleOrderBillByVchTypeForm : Form {
        internal HiddenField retRecords;
        internal CMToolButton btnQuery;
        internal CMToolButton btnPitch;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid ndxGrid;
        internal CMXWGrid detailGrid;
        internal Label lblStatus;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnPitch = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitch");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.ndxGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("ndxGrid");
            Galbenia.Windows.Controls.MultiSelectColumn multiSelectColumn1 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
            this.detailGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("detailGrid");
            this.lblStatus = this.GetControl<Galbenia.Windows.Controls.Label>("lblStatus");
            SaleOrderBillByVchTypeAction action = ((SaleOrderBillByVchTypeAction)(this.Action));
            this.Loading += new System.EventHandler(action.DoLoading);
            this.btnQuery.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnPitch.Click += new System.EventHandler(action.DoBtnSeleceClassClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoSelectionChanged);
        }
    }
    #endregion
}
