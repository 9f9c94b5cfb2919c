/*
 * Binds the controls of the customer balance query form's markup to typed fields and routes their
 * events to one CustomerMutilColBalanceQueryAction, so this part of the class holds no handlers of
 * its own. InitializeAction first looks up each control by its markup name, then casts the form's
 * Action and subscribes that object's methods. The lookups must come first, because every
 * subscription reads a field they fill in. The conditions are made of two tree views, a period
 * choice with period and day panels, a customer selector and an account check box.
 */
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 客户科目余额表查询条件界面
    /// </summary>
    public partial class CustomerMutilColBalanceQueryForm : Form
    {
        // The controls of its markup (CustomerMutilColBalanceQueryForm.xaml) and their handlers.
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// Two tree views share the form. mySummary and myAtype each get their own node-rendering
        /// handler from the action, and only myAtype reports selection changes.
        /// </summary>
        internal Galbenia.Windows.Controls.TreeView mySummary;
        internal Galbenia.Windows.Controls.Button btnAdd;
        internal Galbenia.Windows.Controls.Button btnSave;
        internal Galbenia.Windows.Controls.Button btnDelete;
        internal Galbenia.Windows.Controls.TreeView myAtype;
        /// <summary>
        /// Period is the only condition control with a handler here: its Change goes to
        /// DoDateQuery. The panels and begin/end editors below are only looked up.
        /// </summary>
        internal Galbenia.Windows.Controls.RadioButtonList Period;
        internal Galbenia.Windows.Controls.VPanel PeriodPanel;
        internal Galbenia.Windows.Controls.DropDownEdit beginPeriodEdit;
        internal Galbenia.Windows.Controls.DropDownEdit endPeriodEdit;
        internal Galbenia.Windows.Controls.VPanel DayPanel;
        internal Galbenia.Windows.Controls.DateEdit beginDayEdit;
        internal Galbenia.Windows.Controls.DateEdit endDayEdit;
        /// <summary>
        /// edtCustomer and chkAccount get no event handler in this method. They are kept in
        /// internal fields that other code in the same assembly can reach.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtCustomer;
        internal Galbenia.Windows.Controls.CheckBox chkAccount;
        internal Galbenia.Windows.Controls.Button btnAddAType;
        internal Galbenia.Windows.Controls.Button btnEditAType;
        internal Galbenia.Windows.Controls.Button btnDeleteAType;
        internal Galbenia.Windows.Controls.Button btnOk;
        /// <summary>
        /// btnClose is a CancelButton and, unlike btnOk, gets no handler here.
        /// </summary>
        internal Galbenia.Windows.Controls.CancelButton btnClose;

        protected override void InitializeAction()
        {
            // Each GetControl call pairs a markup name with the expected control type, so the
            // string and the x:Name in the XAML have to be renamed together.
            queryParams = GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            mySummary = GetControl<Galbenia.Windows.Controls.TreeView>("mySummary");
            btnAdd = GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            btnSave = GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            btnDelete = GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            myAtype = GetControl<Galbenia.Windows.Controls.TreeView>("myAtype");
            Period = GetControl<Galbenia.Windows.Controls.RadioButtonList>("Period");
            PeriodPanel = GetControl<Galbenia.Windows.Controls.VPanel>("PeriodPanel");
            beginPeriodEdit = GetControl<Galbenia.Windows.Controls.DropDownEdit>("beginPeriodEdit");
            endPeriodEdit = GetControl<Galbenia.Windows.Controls.DropDownEdit>("endPeriodEdit");
            DayPanel = GetControl<Galbenia.Windows.Controls.VPanel>("DayPanel");
            beginDayEdit = GetControl<Galbenia.Windows.Controls.DateEdit>("beginDayEdit");
            endDayEdit = GetControl<Galbenia.Windows.Controls.DateEdit>("endDayEdit");
            edtCustomer = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtCustomer");
            chkAccount = GetControl<Galbenia.Windows.Controls.CheckBox>("chkAccount");
            btnAddAType = GetControl<Galbenia.Windows.Controls.Button>("btnAddAType");
            btnEditAType = GetControl<Galbenia.Windows.Controls.Button>("btnEditAType");
            btnDeleteAType = GetControl<Galbenia.Windows.Controls.Button>("btnDeleteAType");
            btnOk = GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            btnClose = GetControl<Galbenia.Windows.Controls.CancelButton>("btnClose");

            // The explicit cast throws InvalidCastException if Action is any other type, before a
            // single handler is attached.
            CustomerMutilColBalanceQueryAction action = (CustomerMutilColBalanceQueryAction)Action;
            // Loaded is hooked only after every field above is set, so DoFormLoaded can rely on
            // the looked-up controls.
            Loaded += action.DoFormLoaded;
            mySummary.TreeNodeRendering += action.DoTreeNodeRendering;
            btnAdd.Click += action.DoAddSummary;
            btnSave.Click += action.DoSaveSummary;
            btnDelete.Click += action.DoDeleSummary;
            // The second tree gets the handlers ending in 2, so the action can tell the trees
            // apart by handler rather than by sender.
            myAtype.TreeNodeRendering += action.DoTreeNodeRendering2;
            myAtype.SelectionChanged += action.DoSelectionChanged2;
            Period.Change += action.DoDateQuery;
            // Each AType button has its own handler, separate from the btnAdd, btnSave and
            // btnDelete trio that is wired to the summary handlers.
            btnAddAType.Click += action.DoBtnAddClick;
            btnEditAType.Click += action.DoBtnEditClick;
            btnDeleteAType.Click += action.DoBtnDeleteClick;
            btnOk.Click += action.DoBtnOk;
        }
    }
}
