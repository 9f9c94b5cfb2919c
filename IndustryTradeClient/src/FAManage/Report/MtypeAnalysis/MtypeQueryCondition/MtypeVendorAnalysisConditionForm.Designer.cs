namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    #region   using

    using System;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Primitives;

    #endregion

    /// <summary>
    /// 查询条件
    /// </summary>
    public class MtypeVendorAnalysisConditionForm : Form
    {
        #region   field

        internal TreeView accountBook;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal XWSelectorEdit edtAtype;
        internal CheckBox chkInit;
        internal CheckBox chkDebit;
        internal CheckBox chkLend;
        internal CheckBox chkBalance;
        internal RadioButtonList rblTimeBy;
        internal VPanel pnlPeriod;
        internal DropDownEdit cmbBeginPeriod;
        internal DropDownEdit cmbEndPeriod;
        internal VPanel pnlDate;
        internal DateEdit edtBeginDate;
        internal DateEdit edtEndDate;
        internal CheckBox chkUnAccountVoucher;
        internal DropDownEdit cmbLevel;
        internal SpinEdit edtLevel;
        internal TreeView tvXtype;
        internal Button btnSelect;
        internal Button btnRemove;
        internal Button btnSelectAll;
        internal Button btnRemoveAll;
        internal ListBox lbSelected;
        internal Button btnOk;

        #endregion

        #region   method

        /// <summary>
        /// 界面初始化
        /// </summary>
        protected override void InitializeAction()
        {
            this.accountBook = this.GetControl<TreeView>("accountBook");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.chkInit = this.GetControl<CheckBox>("chkInit");
            this.chkDebit = this.GetControl<CheckBox>("chkDebit");
            this.chkLend = this.GetControl<CheckBox>("chkLend");
            this.chkBalance = this.GetControl<CheckBox>("chkBalance");
            this.rblTimeBy = this.GetControl<RadioButtonList>("rblTimeBy");
            this.pnlPeriod = this.GetControl<VPanel>("pnlPeriod");
            this.cmbBeginPeriod = this.GetControl<DropDownEdit>("cmbBeginPeriod");
            this.cmbEndPeriod = this.GetControl<DropDownEdit>("cmbEndPeriod");
            this.pnlDate = this.GetControl<VPanel>("pnlDate");
            this.edtBeginDate = this.GetControl<DateEdit>("edtBeginDate");
            this.edtEndDate = this.GetControl<DateEdit>("edtEndDate");
            this.chkUnAccountVoucher = this.GetControl<CheckBox>("chkUnAccountVoucher");
            this.cmbLevel = this.GetControl<DropDownEdit>("cmbLevel");
            this.edtLevel = this.GetControl<SpinEdit>("edtLevel");
            this.tvXtype = this.GetControl<TreeView>("tvXtype");
            this.btnSelect = this.GetControl<Button>("btnSelect");
            this.btnRemove = this.GetControl<Button>("btnRemove");
            this.btnSelectAll = this.GetControl<Button>("btnSelectAll");
            this.btnRemoveAll = this.GetControl<Button>("btnRemoveAll");
            this.lbSelected = this.GetControl<ListBox>("lbSelected");
            this.btnOk = this.GetControl<Button>("btnOk");
            MtypeVendorAnalysisConditionAction action = (MtypeVendorAnalysisConditionAction)this.Action;
        }

        #endregion

    }
}
