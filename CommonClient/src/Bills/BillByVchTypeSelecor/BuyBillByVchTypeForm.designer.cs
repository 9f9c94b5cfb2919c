namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class BuyBillByVchTypeForm : Galbenia.Windows.Controls.Form
    {

        #region Control Declariation

        internal Galbenia.Windows.Controls.HiddenField retRecords;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPitch;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.CheckBox cbShowQty;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid ndxGrid;

        #endregion

        public BuyBillByVchTypeForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            btnPitch = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitch");
            btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            cbShowQty = this.GetControl<Galbenia.Windows.Controls.CheckBox>("cbShowQty");
            lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            ndxGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("ndxGrid");
			var multiSelectColumn1 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍ndxGrid卍multiSelectColumn1");
                        var action = ((BuyBillByVchTypeAction)(this.Action));
            this.Loading += new System.EventHandler(action.DoLoading);
            this.btnPitch.Click += new System.EventHandler(action.DoBtnSeleceClassClick);
            this.btnQuery.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.cbShowQty.Change += new System.EventHandler(action.cbShowQtyOnChange);
            this.ndxGrid.SelectionChanged += new System.EventHandler(action.DoSelectionChanged);
            this.ndxGrid.RowDoubleClick += new System.EventHandler(action.DoRowDoubleClick);
            multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoSelectChange);


                }
    }
}
