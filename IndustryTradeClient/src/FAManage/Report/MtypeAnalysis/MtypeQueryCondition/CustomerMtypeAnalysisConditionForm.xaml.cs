/*
 * Gathers the customer analysis query condition controls into internal fields, each found by its
 * exact markup name in InitializeAction, and casts the form's action to
 * CustomerMtypeAnalysisConditionAction. No handler is attached here, so reading the time mode,
 * period or date range, level and selected types is left to code outside this file.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    /// <summary>
    /// 客户分析查询条件
    /// </summary>
    public class CustomerMtypeAnalysisConditionForm : Form
    {
		internal TreeView accountBook;
		internal Button btnAdd;
		internal Button btnSave;
		internal Button btnDelete;
		/// <summary>
		/// edtAtype is the one field absent from the Atype condition form, which otherwise looks up
		/// the same markup names except btnOK for btnOk.
		/// </summary>
		internal XWSelectorEdit edtAtype;
		internal CheckBox chkInit;
		internal CheckBox chkDebit;
		internal CheckBox chkLend;
		internal CheckBox chkBalance;
		/// <summary>
		/// The two time modes pair with pnlPeriod and pnlDate; since no Change handler is
		/// subscribed here, nothing in this class swaps the panels when the mode changes.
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
		internal Button btnOk;
		/// <summary>
		/// Looks up every condition control by markup name and casts the action, but subscribes no
		/// events, unlike the account analysis condition form; none of these buttons or lists react
		/// from this class.
		/// </summary>
		protected override void InitializeAction()
		{
			// Fields are assigned in markup order, and none is read again within this class after
			// assignment.
			this.accountBook = base.GetControl<TreeView>("accountBook");
			this.btnAdd = base.GetControl<Button>("btnAdd");
			this.btnSave = base.GetControl<Button>("btnSave");
			this.btnDelete = base.GetControl<Button>("btnDelete");
			this.edtAtype = base.GetControl<XWSelectorEdit>("edtAtype");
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
			// The lookup is case-exact: this form names its OK button btnOk while the Atype
			// condition form uses btnOK, so wiring copied between the two needs the name changed.
			this.btnOk = base.GetControl<Button>("btnOk");
			// The cast throws InvalidCastException if the form is bound to another action type,
			// even though the result is unused.
			CustomerMtypeAnalysisConditionAction customerMtypeAnalysisConditionAction = (CustomerMtypeAnalysisConditionAction)base.Action;
		}
    }
}
