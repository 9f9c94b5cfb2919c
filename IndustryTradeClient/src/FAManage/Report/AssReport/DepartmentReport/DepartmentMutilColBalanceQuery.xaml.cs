/*
 * Connects the condition dialog of the department balance report to its action. It looks up twenty
 * named controls in the layout and stores each in a typed field before subscribing any event. Two
 * tree views each get their own rendering method: one for saved summaries, edited with add, save
 * and delete buttons, and one for the Atype list, which has add, edit and delete buttons and the
 * only selection handler. Changing the Period radio list calls DoDateQuery, and the form's Loaded
 * event runs DoFormLoaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// The fields are null until InitializeAction runs; after that each one holds the control whose
    /// layout name matches the field name.
    /// </summary>
    public class DepartmentMutilColBalanceQueryForm : Galbenia.Windows.Controls.Form
    {
        #region Controls
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.TreeView mySummary;
        internal Galbenia.Windows.Controls.Button btnAdd;
        internal Galbenia.Windows.Controls.Button btnSave;
        internal Galbenia.Windows.Controls.Button btnDelete;
        internal Galbenia.Windows.Controls.TreeView myAtype;
        /// <summary>
        /// The Period radio list is subscribed only through its Change event. The period and day
        /// panels and their begin and end editors get no handlers of their own here.
        /// </summary>
        internal Galbenia.Windows.Controls.RadioButtonList Period;
        internal Galbenia.Windows.Controls.VPanel PeriodPanel;
        internal Galbenia.Windows.Controls.DropDownEdit beginPeriodEdit;
        internal Galbenia.Windows.Controls.DropDownEdit endPeriodEdit;
        internal Galbenia.Windows.Controls.VPanel DayPanel;
        internal Galbenia.Windows.Controls.DateEdit beginDayEdit;
        internal Galbenia.Windows.Controls.DateEdit endDayEdit;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDepartment;
        internal Galbenia.Windows.Controls.CheckBox chkAccount;
        internal Galbenia.Windows.Controls.Button btnAddAType;
        internal Galbenia.Windows.Controls.Button btnEditAType;
        internal Galbenia.Windows.Controls.Button btnDeleteAType;
        internal Galbenia.Windows.Controls.Button btnOk;
        /// <summary>
        /// btnClose is typed as a CancelButton and gets no click handler in this method, unlike
        /// btnOk.
        /// </summary>
        internal Galbenia.Windows.Controls.CancelButton btnClose;
        #endregion
        #region InitializeAction...
        /// <summary>
        /// All lookups run before the subscriptions, because attaching a handler to a field that is
        /// still null throws. A layout name missing or retyped makes the cast or the later `+=`
        /// fail.
        /// </summary>
        protected override void InitializeAction()
        {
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
            this.edtDepartment = ((Galbenia.Windows.Controls.XWSelectorEdit)(this.GetControl("edtDepartment")));
            this.chkAccount = ((Galbenia.Windows.Controls.CheckBox)(this.GetControl("chkAccount")));
            this.btnAddAType = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnAddAType")));
            this.btnEditAType = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnEditAType")));
            this.btnDeleteAType = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnDeleteAType")));
            this.btnOk = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnOk")));
            this.btnClose = ((Galbenia.Windows.Controls.CancelButton)(this.GetControl("btnClose")));

            // This cast requires the form's Action to be a DepartmentMutilColBalanceQueryAction;
            // any other type throws an InvalidCastException here.
            DepartmentMutilColBalanceQueryAction action = (DepartmentMutilColBalanceQueryAction)this.Action;
            // DoFormLoaded is attached to Loaded, so it runs on each firing of that event.
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // mySummary uses DoTreeNodeRendering and myAtype uses DoTreeNodeRendering2, so editing
            // one tree's node display leaves the other tree unchanged.
            this.mySummary.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.btnAdd.Click += new System.EventHandler(action.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(action.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(action.DoDeleSummary);
            this.myAtype.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering2);
            // Only myAtype notifies the action of selection changes; mySummary has no selection
            // handler in this form.
            this.myAtype.SelectionChanged += new System.EventHandler(action.DoSelectionChanged2);
            this.Period.Change += new System.EventHandler(action.DoDateQuery);
            // The three Atype buttons map one to one onto DoBtnAddClick, DoBtnEditClick and
            // DoBtnDeleteClick.
            this.btnAddAType.Click += new System.EventHandler(action.DoBtnAddClick);
            this.btnEditAType.Click += new System.EventHandler(action.DoBtnEditClick);
            this.btnDeleteAType.Click += new System.EventHandler(action.DoBtnDeleteClick);
            // btnOk is the last control wired. Its DoBtnOk handler is the only click here that
            // does not belong to one of the two trees' button sets.
            this.btnOk.Click += new System.EventHandler(action.DoBtnOk);
        }    

        #endregion
    }
}
