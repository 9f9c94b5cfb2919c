/*
 * Connects the condition dialog of the employee three-column balance report to its action. It
 * looks up seventeen named controls in the layout and stores each in a typed field. It then
 * subscribes seven events: form load, summary-tree rendering, the three summary buttons, the
 * Period change and OK. Unlike the multi-column query forms, it has no Atype tree. Its Atype and
 * employee choices are two selector edits that get no handler in this method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// Each field stays null until InitializeAction runs and assigns it.
    /// </summary>
    public class EmployeeThreeColBalanceQueryForm : Galbenia.Windows.Controls.Form
    {
        #region Controls
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.TreeView mySummary;
        internal Galbenia.Windows.Controls.Button btnAdd;
        internal Galbenia.Windows.Controls.Button btnSave;
        internal Galbenia.Windows.Controls.Button btnDelete;
        internal Galbenia.Windows.Controls.RadioButtonList Period;
        internal Galbenia.Windows.Controls.VPanel PeriodPanel;
        internal Galbenia.Windows.Controls.DropDownEdit beginPeriodEdit;
        internal Galbenia.Windows.Controls.DropDownEdit endPeriodEdit;
        internal Galbenia.Windows.Controls.VPanel DayPanel;
        internal Galbenia.Windows.Controls.DateEdit beginDayEdit;
        internal Galbenia.Windows.Controls.DateEdit endDayEdit;
        /// <summary>
        /// edtAtype and edtEmployee are only looked up; no selector event of either is subscribed
        /// here.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEmployee;
        internal Galbenia.Windows.Controls.CheckBox chkAccount;
        internal Galbenia.Windows.Controls.Button btnOk;
        /// <summary>
        /// btnClose is typed as a CloseButton, unlike the CancelButton in the multi-column query
        /// forms, and gets no handler here.
        /// </summary>
        internal Galbenia.Windows.Controls.CloseButton btnClose;
        #endregion
        #region InitializeAction...
        /// <summary>
        /// Every lookup precedes every subscription, because `+=` on a field still null throws.
        /// </summary>
        protected override void InitializeAction()
        {
            // GetControl takes the layout name as a string, so renaming a control in the layout
            // without changing this string breaks the lookup. The cast throws if the type differs.
            this.queryParams = (Galbenia.Windows.Controls.HiddenField)this.GetControl("queryParams");
            this.mySummary = ((Galbenia.Windows.Controls.TreeView)(this.GetControl("mySummary")));
            this.btnAdd = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnAdd")));
            this.btnSave = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnSave")));
            this.btnDelete = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnDelete")));
            this.Period = ((Galbenia.Windows.Controls.RadioButtonList)(this.GetControl("Period")));
            this.PeriodPanel = ((Galbenia.Windows.Controls.VPanel)(this.GetControl("PeriodPanel")));
            this.beginPeriodEdit = ((Galbenia.Windows.Controls.DropDownEdit)(this.GetControl("beginPeriodEdit")));
            this.endPeriodEdit = ((Galbenia.Windows.Controls.DropDownEdit)(this.GetControl("endPeriodEdit")));
            this.DayPanel = ((Galbenia.Windows.Controls.VPanel)(this.GetControl("DayPanel")));
            this.beginDayEdit = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("beginDayEdit")));
            this.endDayEdit = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("endDayEdit")));
            this.edtAtype = ((Galbenia.Windows.Controls.XWSelectorEdit)(this.GetControl("edtAtype")));
            this.edtEmployee = ((Galbenia.Windows.Controls.XWSelectorEdit)(this.GetControl("edtEmployee")));
            this.chkAccount = ((Galbenia.Windows.Controls.CheckBox)(this.GetControl("chkAccount")));
            this.btnOk = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnOk")));
            this.btnClose = ((Galbenia.Windows.Controls.CloseButton)(this.GetControl("btnClose")));

            // This line requires the form's Action to be an EmployeeThreeColBalanceQueryAction, or
            // the cast throws before any event is wired.
            EmployeeThreeColBalanceQueryAction action = (EmployeeThreeColBalanceQueryAction)this.Action;
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // mySummary is the only tree in this form, so only DoTreeNodeRendering is attached.
            this.mySummary.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.btnAdd.Click += new System.EventHandler(action.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(action.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(action.DoDeleSummary);
            // Changing the Period radio list calls DoDateQuery; the panels and editors for periods
            // and days have no handlers.
            this.Period.Change += new System.EventHandler(action.DoDateQuery);
            this.btnOk.Click += new System.EventHandler(action.DoBtnOk);
        }       

        #endregion
    }
}
