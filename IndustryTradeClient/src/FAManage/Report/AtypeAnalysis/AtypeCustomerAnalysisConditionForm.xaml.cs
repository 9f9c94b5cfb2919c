/*
 * Binds a condition form whose controls fall into groups. There is an account-book tree with add,
 * save and delete buttons, and four check boxes (Init, Debit, Lend, Balance). A time-by choice has
 * one panel for a period pair and one for a date pair. The form also has an UnAccountVoucher box,
 * a level drop-down and spinner, and a tree with select/remove buttons next to a selected list.
 * InitializeAction stores each control in a field, casts base.Action to
 * AtypeCustomerAnalysisConditionAction and attaches just two handlers: the time-by list's Change
 * event and the OK click.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    public class AtypeCustomerAnalysisConditionForm : Form
    {
		internal TreeView accountBook;
		internal Button btnAdd;
		internal Button btnSave;
		internal Button btnDelete;
		internal CheckBox chkInit;
		internal CheckBox chkDebit;
		internal CheckBox chkLend;
		internal CheckBox chkBalance;
		/// <summary>
		/// rblTimeBy is the one control whose value change is forwarded to the action. pnlPeriod
		/// and pnlDate are separate panels holding the begin/end period pair and the begin/end date
		/// pair.
		/// </summary>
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
		internal Button btnOK;
		protected override void InitializeAction()
		{
			this.accountBook = base.GetControl<TreeView>("accountBook");
			// btnAdd, btnSave and btnDelete, like btnSelect, btnRemove, btnSelectAll and
			// btnRemoveAll below, are stored without any Click handler attached in this method.
			this.btnAdd = base.GetControl<Button>("btnAdd");
			this.btnSave = base.GetControl<Button>("btnSave");
			this.btnDelete = base.GetControl<Button>("btnDelete");
			this.chkInit = base.GetControl<CheckBox>("chkInit");
			this.chkDebit = base.GetControl<CheckBox>("chkDebit");
			this.chkLend = base.GetControl<CheckBox>("chkLend");
			this.chkBalance = base.GetControl<CheckBox>("chkBalance");
			this.rblTimeBy = base.GetControl<RadioButtonList>("rblTimeBy");
			this.pnlPeriod = base.GetControl<VPanel>("pnlPeriod");
			this.cmbBeginPeriod = base.GetControl<DropDownEdit>("cmbBeginPeriod");
			this.cmbEndPeriod = base.GetControl<DropDownEdit>("cmbEndPeriod");
			this.pnlDate = base.GetControl<VPanel>("pnlDate");
			this.edtBeginDate = base.GetControl<DateEdit>("edtBeginDate");
			this.edtEndDate = base.GetControl<DateEdit>("edtEndDate");
			this.chkUnAccountVoucher = base.GetControl<CheckBox>("chkUnAccountVoucher");
			this.cmbLevel = base.GetControl<DropDownEdit>("cmbLevel");
			this.edtLevel = base.GetControl<SpinEdit>("edtLevel");
			this.tvXtype = base.GetControl<TreeView>("tvXtype");
			this.btnSelect = base.GetControl<Button>("btnSelect");
			this.btnRemove = base.GetControl<Button>("btnRemove");
			this.btnSelectAll = base.GetControl<Button>("btnSelectAll");
			this.btnRemoveAll = base.GetControl<Button>("btnRemoveAll");
			this.lbSelected = base.GetControl<ListBox>("lbSelected");
			// btnOK is a plain Button kept in a field, unlike the OkButton that other forms look
			// up by a generated name.
			this.btnOK = base.GetControl<Button>("btnOK");
			AtypeCustomerAnalysisConditionAction atypeCustomerAnalysisConditionAction = (AtypeCustomerAnalysisConditionAction)base.Action;
			this.rblTimeBy.Change += new System.EventHandler(atypeCustomerAnalysisConditionAction.rblTimeBy_Change);
			this.btnOK.Click += new System.EventHandler(atypeCustomerAnalysisConditionAction.OK_Click);
		}
    }
}
