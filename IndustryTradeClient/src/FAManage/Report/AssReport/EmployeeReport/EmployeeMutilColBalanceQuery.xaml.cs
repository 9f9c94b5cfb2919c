/*
 * Connects the condition dialog of the employee balance report to its action, in the same way as
 * the department query form but with an employee selector. It fills twenty typed fields by looking
 * up controls by name, then subscribes their events. The saved-summary tree and the Atype tree
 * have separate rendering methods. Each tree has its own set of buttons, and only the Atype tree
 * reports selection changes. A change to the Period radio list triggers DoDateQuery, and loading
 * the form triggers DoFormLoaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// The fields stay null until InitializeAction assigns them, so other code must not use them
    /// before the base form has called it.
    /// </summary>
    public class EmployeeMutilColBalanceQueryForm : Galbenia.Windows.Controls.Form
    {
        #region Controls
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.TreeView mySummary;
        internal Galbenia.Windows.Controls.Button btnAdd;
        internal Galbenia.Windows.Controls.Button btnSave;
        internal Galbenia.Windows.Controls.Button btnDelete;
        internal Galbenia.Windows.Controls.TreeView myAtype;
        internal Galbenia.Windows.Controls.RadioButtonList Period;
        internal Galbenia.Windows.Controls.VPanel PeriodPanel;
        internal Galbenia.Windows.Controls.DropDownEdit beginPeriodEdit;
        internal Galbenia.Windows.Controls.DropDownEdit endPeriodEdit;
        internal Galbenia.Windows.Controls.VPanel DayPanel;
        internal Galbenia.Windows.Controls.DateEdit beginDayEdit;
        internal Galbenia.Windows.Controls.DateEdit endDayEdit;
        /// <summary>
        /// edtEmployee is only looked up here and gets no selector handler in this method.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEmployee;
        internal Galbenia.Windows.Controls.CheckBox chkAccount;
        internal Galbenia.Windows.Controls.Button btnAddAType;
        internal Galbenia.Windows.Controls.Button btnEditAType;
        internal Galbenia.Windows.Controls.Button btnDeleteAType;
        internal Galbenia.Windows.Controls.Button btnOk;
        /// <summary>
        /// btnClose is a CancelButton and is given no click handler here.
        /// </summary>
        internal Galbenia.Windows.Controls.CancelButton btnClose;
        #endregion
        #region InitializeAction...
        /// <summary>
        /// The lookups come first because every subscription below dereferences a field. Reversing
        /// the order, or a missing layout name, produces a NullReferenceException at the first
        /// `+=`.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each cast demands that the control registered under that name has exactly this type,
            // or an InvalidCastException stops the wiring at that line.
            this.queryParams = (Galbenia.Windows.Controls.HiddenField)this.GetControl("queryParams");
            this.mySummary = ((Galbenia.Windows.Controls.TreeView)(this.GetControl("mySummary")));
            this.btnAdd = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnAdd")));
            this.btnSave = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnSave")));
            this.btnDelete = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnDelete")));
            this.myAtype = ((Galbenia.Windows.Controls.TreeView)(this.GetControl("myAtype")));
            this.Period = ((Galbenia.Windows.Controls.RadioButtonList)(this.GetControl("Period")));
            this.PeriodPanel = ((Galbenia.Windows.Controls.VPanel)(this.GetControl("PeriodPanel")));
            this.beginPeriodEdit = ((Galbenia.Windows.Controls.DropDownEdit)(this.GetControl("beginPeriodEdit")));
            this.endPeriodEdit = ((Galbenia.Windows.Controls.DropDownEdit)(this.GetControl("endPeriodEdit")));
            this.DayPanel = ((Galbenia.Windows.Controls.VPanel)(this.GetControl("DayPanel")));
            this.beginDayEdit = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("beginDayEdit")));
            this.endDayEdit = ((Galbenia.Windows.Controls.DateEdit)(this.GetControl("endDayEdit")));
            this.edtEmployee = ((Galbenia.Windows.Controls.XWSelectorEdit)(this.GetControl("edtEmployee")));
            this.chkAccount = ((Galbenia.Windows.Controls.CheckBox)(this.GetControl("chkAccount")));
            this.btnAddAType = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnAddAType")));
            this.btnEditAType = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnEditAType")));
            this.btnDeleteAType = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnDeleteAType")));
            this.btnOk = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnOk")));
            this.btnClose = ((Galbenia.Windows.Controls.CancelButton)(this.GetControl("btnClose")));

            // The form's Action must be an EmployeeMutilColBalanceQueryAction; otherwise the cast
            // throws and no handler gets attached.
            EmployeeMutilColBalanceQueryAction action = (EmployeeMutilColBalanceQueryAction)this.Action;
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // The two trees are rendered by different methods, DoTreeNodeRendering for mySummary
            // and DoTreeNodeRendering2 for myAtype.
            this.mySummary.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.btnAdd.Click += new System.EventHandler(action.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(action.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(action.DoDeleSummary);
            this.myAtype.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering2);
            // Selecting a node in myAtype calls DoSelectionChanged2; the summary tree has no
            // matching handler.
            this.myAtype.SelectionChanged += new System.EventHandler(action.DoSelectionChanged2);
            // DoDateQuery runs on each change of the Period choice. The period and day editors
            // themselves are not subscribed.
            this.Period.Change += new System.EventHandler(action.DoDateQuery);
            this.btnAddAType.Click += new System.EventHandler(action.DoBtnAddClick);
            this.btnEditAType.Click += new System.EventHandler(action.DoBtnEditClick);
            this.btnDeleteAType.Click += new System.EventHandler(action.DoBtnDeleteClick);
            // The OK button is the final subscription, after both trees' button sets are wired.
            this.btnOk.Click += new System.EventHandler(action.DoBtnOk);
        }

        #endregion
    }
}
