/*
 * Binds the customer three-column balance query form to its action. InitializeAction fetches each
 * named control into an internal field, then casts the form's Action to
 * CustomerThreeColBalanceQueryAction and subscribes that action's methods to the form's events.
 * Control reaches the action through form load, node rendering in the mySummary tree, the add,
 * save and delete buttons, a change of the Period radio list, and btnOk. The form holds no query
 * logic of its own. The lookups must run before the subscriptions, because each += reads a field
 * that the lookups fill.
 */
using Galbenia.Windows.Controls;
using System;
using IndustryTradeClient.FAManage.Report.AssReport.CustomerReport;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// Only queryParams and btnClose are declared here with their types. Every other control is
    /// still fetched by its string name in InitializeAction, so renaming a control on the form
    /// means changing the string there too.
    /// </summary>
    [XmlPersistId("ec88441d-39d8-479a-bfb5-bc00c21a8e2b")]
    [RequireControl(typeof(HiddenField), "queryParams")]
    [RequireControl(typeof(CloseButton), "btnClose")]
    public class CustomerThreeColBalanceQueryForm : Form
    {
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

        protected override void InitializeAction()
        {
            // Each GetControl call pairs a name with an expected type. The fields are internal, so
            // other types in this assembly, such as the action, can reach them.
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

            // The cast throws InvalidCastException if Action has any other type. All handlers
            // below are methods on this one action instance, so any state they keep is shared
            // between them.
            CustomerThreeColBalanceQueryAction action = (CustomerThreeColBalanceQueryAction)this.Action;
            this.Loaded += new EventHandler(action.DoFormLoaded);
            this.mySummary.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.btnAdd.Click += new EventHandler(action.DoAddSummary);
            this.btnSave.Click += new EventHandler(action.DoSaveSummary);
            this.btnDelete.Click += new EventHandler(action.DoDeleSummary);
            // The action hears only the change of the Period radio list. PeriodPanel, DayPanel and
            // the four period and day edits are fetched but not subscribed to.
            this.Period.Change += new EventHandler(action.DoDateQuery);
            this.btnOk.Click += new EventHandler(action.DoBtnOk);
        }
    }
}
