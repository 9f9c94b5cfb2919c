using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report
{
    public class DlaSonColQueryForm : Form
    {
        #region form initialize

        internal TreeView accountBook;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal TreeView myAtype;
        internal RadioButtonList Period;
        internal HPanel BeginPeriod;
        internal DropDownEdit beginPeriodEdit;
        internal VSpacer PeriodVSpacer;
        internal HPanel EndPeriod;
        internal DropDownEdit endPeriodEdit;
        internal HPanel BeginDay;
        internal DateEdit beginDayEdit;
        internal VSpacer DayVSpacer;
        internal HPanel EndDay;
        internal DateEdit endDayEdit;
        internal VSpacer CurrencyVSpacer;
        internal DropDownEdit ddpCurrency;
        internal CheckBox cbxAccount;
        internal CheckBox cbxShowYe;
        internal CheckBox cbxIncludeOpposite;
        internal CheckBox chkHideZeroColumn;
        internal Button btnAtypeAdd;
        internal Button btnAtypeModify;
        internal Button btnAtypeDelect;
        internal Button btnOK;


        /// <summary>
        /// UI初始化
        /// </summary>
        protected override void InitializeAction()
        {
            this.accountBook = GetControl<TreeView>("accountBook");
            this.btnAdd = GetControl<Button>("btnAdd");
            this.btnSave = GetControl<Button>("btnSave");
            this.btnDelete = GetControl<Button>("btnDelete");
            this.myAtype = GetControl<TreeView>("myAtype");
            this.Period = GetControl<RadioButtonList>("Period");
            this.BeginPeriod = GetControl<HPanel>("BeginPeriod");
            this.beginPeriodEdit = GetControl<DropDownEdit>("beginPeriodEdit");
            this.PeriodVSpacer = GetControl<VSpacer>("PeriodVSpacer");
            this.EndPeriod = GetControl<HPanel>("EndPeriod");
            this.endPeriodEdit = GetControl<DropDownEdit>("endPeriodEdit");
            this.BeginDay = GetControl<HPanel>("BeginDay");
            this.beginDayEdit = GetControl<DateEdit>("beginDayEdit");
            this.DayVSpacer = GetControl<VSpacer>("DayVSpacer");
            this.EndDay = GetControl<HPanel>("EndDay");
            this.endDayEdit = GetControl<DateEdit>("endDayEdit");
            this.CurrencyVSpacer = GetControl<VSpacer>("CurrencyVSpacer");
            this.ddpCurrency = GetControl<DropDownEdit>("ddpCurrency");
            this.cbxAccount = GetControl<CheckBox>("cbxAccount");
            this.cbxShowYe = GetControl<CheckBox>("cbxShowYe");
            this.cbxIncludeOpposite = GetControl<CheckBox>("cbxIncludeOpposite");
            this.chkHideZeroColumn = GetControl<CheckBox>("chkHideZeroColumn");
            this.btnAtypeAdd = GetControl<Button>("btnAtypeAdd");
            this.btnAtypeModify = GetControl<Button>("btnAtypeModify");
            this.btnAtypeDelect = GetControl<Button>("btnAtypeDelect");
            this.btnOK = GetControl<Button>("btnOK");

            //事件触发
            DlaSonColQueryAction action = this.Action as DlaSonColQueryAction;
            Loaded += action.FormLoaded;
            btnAdd.Click += action.InsertAccountBook_Click;
            btnSave.Click += action.SaveAccountBook_Click;
            btnDelete.Click += action.DeleteAccountBook_Click;
            Period.Change += action.DoDateQuery;
            btnAtypeAdd.Click += action.btnAtypeAddClick;
            btnAtypeModify.Click += action.btnAtypeModifyClick;
            btnAtypeDelect.Click += action.btnAtypeDelectClick;
            btnOK.Click += action.OK_Click;

        }

        #endregion
    }
}
