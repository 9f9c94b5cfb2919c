namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    #region   using

    using System;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Primitives;

    #endregion

    /// <summary>
    /// 供应商三栏账
    /// </summary>
    public class VendorThreeColBalanceQueryForm : Form
    {
        #region   field

        internal HiddenField queryParams;
        internal TreeView mySummary;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal RadioButtonList Period;
        internal VPanel PeriodPanel;
        internal DropDownEdit beginPeriodEdit;
        internal DropDownEdit endPeriodEdit;
        internal VPanel DayPanel;
        internal DateEdit beginDayEdit;
        internal DateEdit endDayEdit;
        internal XWSelectorEdit edtAtype;
        internal XWSelectorEdit edtBtype;
        internal DropDownEdit edtForeign;
        internal CheckBox chkAccount;
        internal Button btnOk;
        internal CloseButton btnClose;

        #endregion

        #region   method

        /// <summary>
        /// 界面初始化
        /// </summary>
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.mySummary = this.GetControl<TreeView>("mySummary");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.Period = this.GetControl<RadioButtonList>("Period");
            this.PeriodPanel = this.GetControl<VPanel>("PeriodPanel");
            this.beginPeriodEdit = this.GetControl<DropDownEdit>("beginPeriodEdit");
            this.endPeriodEdit = this.GetControl<DropDownEdit>("endPeriodEdit");
            this.DayPanel = this.GetControl<VPanel>("DayPanel");
            this.beginDayEdit = this.GetControl<DateEdit>("beginDayEdit");
            this.endDayEdit = this.GetControl<DateEdit>("endDayEdit");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.edtBtype = this.GetControl<XWSelectorEdit>("edtBtype");
            this.edtForeign = this.GetControl<DropDownEdit>("edtForeign");
            this.chkAccount = this.GetControl<CheckBox>("chkAccount");
            this.btnOk = this.GetControl<Button>("btnOk");
            this.btnClose = this.GetControl<CloseButton>("btnClose");

            VendorThreeColBalanceQueryAction action = (VendorThreeColBalanceQueryAction)this.Action;
            this.Loaded +=new EventHandler(action.DoFormLoaded);
            this.mySummary.TreeNodeRendering +=new EventHandler<TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.btnAdd.Click += new EventHandler(action.DoAddSummary);
            this.btnSave.Click += new EventHandler(action.DoSaveSummary);
            this.btnDelete.Click += new EventHandler(action.DoDeleSummary);
            this.Period.Change +=new EventHandler(action.DoDateQuery);
            this.btnOk.Click += new EventHandler(action.DoBtnOk);
        }

        #endregion
    }
}
