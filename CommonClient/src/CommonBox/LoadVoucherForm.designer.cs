namespace CommonClient.CommonBox
{
    public class LoadVoucherForm : Galbenia.Windows.Controls.Form
    {

        #region Control Declariation

        internal Galbenia.Windows.Controls.VPanel pnlMark;
        internal Galbenia.Windows.Controls.Label lblMark;
        internal Galbenia.Windows.Controls.HPanel pnlWidth;
        internal Galbenia.Windows.Controls.Label lblSummary;
        internal Galbenia.Windows.Controls.Label lblVchType;
        internal Galbenia.Windows.Controls.Label lblVchId;
        internal Galbenia.Windows.Controls.Label lblDate;
        internal Galbenia.Windows.Controls.Label lblAffCount;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Galbenia.Windows.Controls.Label lblJBillNo;
        internal Galbenia.Windows.Controls.Label lblJBillDate;
        internal Galbenia.Windows.Controls.Label lblQty;
        internal Galbenia.Windows.Controls.Label lblPrice;
        internal Galbenia.Windows.Controls.Label lblProject;
        internal Galbenia.Windows.Controls.Label lblBType;
        internal Galbenia.Windows.Controls.Label lblIndividual;
        internal Galbenia.Windows.Controls.Label lblProv1;
        internal Galbenia.Windows.Controls.Label lblProv2;
        internal Galbenia.Windows.Controls.Label lblProvider;
        internal Galbenia.Windows.Controls.Label lblAcuManger;
        internal Galbenia.Windows.Controls.Label lblAcount;
        internal Galbenia.Windows.Controls.Label lblAudit;
        internal Galbenia.Windows.Controls.Label lblCashier;
        internal Galbenia.Windows.Controls.Label lblBill;

        #endregion

        public LoadVoucherForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            pnlMark = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnlMark");
            lblMark = this.GetControl<Galbenia.Windows.Controls.Label>("lblMark");
            pnlWidth = this.GetControl<Galbenia.Windows.Controls.HPanel>("pnlWidth");
            lblSummary = this.GetControl<Galbenia.Windows.Controls.Label>("lblSummary");
            lblVchType = this.GetControl<Galbenia.Windows.Controls.Label>("lblVchType");
            lblVchId = this.GetControl<Galbenia.Windows.Controls.Label>("lblVchId");
            lblDate = this.GetControl<Galbenia.Windows.Controls.Label>("lblDate");
            lblAffCount = this.GetControl<Galbenia.Windows.Controls.Label>("lblAffCount");
            grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			var xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
			var xWNumberColumn2 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn2");
            lblJBillNo = this.GetControl<Galbenia.Windows.Controls.Label>("lblJBillNo");
            lblJBillDate = this.GetControl<Galbenia.Windows.Controls.Label>("lblJBillDate");
            lblQty = this.GetControl<Galbenia.Windows.Controls.Label>("lblQty");
            lblPrice = this.GetControl<Galbenia.Windows.Controls.Label>("lblPrice");
            lblProject = this.GetControl<Galbenia.Windows.Controls.Label>("lblProject");
            lblBType = this.GetControl<Galbenia.Windows.Controls.Label>("lblBType");
            lblIndividual = this.GetControl<Galbenia.Windows.Controls.Label>("lblIndividual");
            lblProv1 = this.GetControl<Galbenia.Windows.Controls.Label>("lblProv1");
            lblProv2 = this.GetControl<Galbenia.Windows.Controls.Label>("lblProv2");
            lblProvider = this.GetControl<Galbenia.Windows.Controls.Label>("lblProvider");
            lblAcuManger = this.GetControl<Galbenia.Windows.Controls.Label>("lblAcuManger");
            lblAcount = this.GetControl<Galbenia.Windows.Controls.Label>("lblAcount");
            lblAudit = this.GetControl<Galbenia.Windows.Controls.Label>("lblAudit");
            lblCashier = this.GetControl<Galbenia.Windows.Controls.Label>("lblCashier");
            lblBill = this.GetControl<Galbenia.Windows.Controls.Label>("lblBill");
                        var action = ((LoadVoucherAction)(this.Action));
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.DoCellRendering);
            this.grid.BeforeDataBind += new System.EventHandler(action.OnBeforeDataBind);
            this.grid.SelectionChanged += new System.EventHandler(action.OnSelectionChanged);
            xWNumberColumn1.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);
            xWNumberColumn2.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.DoGetDisplayTextAccout);


                }
    }
}
