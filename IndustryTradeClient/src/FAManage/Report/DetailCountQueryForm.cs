/*
 * Wires the account balance query window to a DetailCountQueryAction. InitializeAction fetches
 * every named control into internal fields and then attaches five handlers: the three account-book
 * buttons, the Period radio list and the OK button. The period and day panels, their edits, the
 * selector edits, the check boxes and btnClose are stored without any handler from this method.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 财务报表-》科目余额查询
    /// </summary>
    public class DetailCountQueryForm : Form
    {
        /// <summary>
        /// All fields stay null until InitializeAction assigns them from the layout by name.
        /// </summary>
        internal TreeView accountBook;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal XWSelectorEdit atypeBegin;
        internal XWSelectorEdit atypeEnd;
        /// <summary>
        /// Period is the only control here whose non-click event the action listens to; its Change
        /// goes to DoDateQuery.
        /// </summary>
        internal RadioButtonList Period;
        internal HPanel BeginPeriod;
        internal DropDownEdit beginPeriodEdit;
        internal HPanel EndPeriod;
        internal DropDownEdit endPeriodEdit;
        internal HPanel BeginDay;
        internal DateEdit beginDayEdit;
        internal HPanel EndDay;
        internal DateEdit endDayEdit;
        internal DropDownEdit CheckWaiBiName;
        internal CheckBox isAccounte;
        internal CheckBox isNoDataShow;
        internal CheckBox isMerge;
        internal Button btnOk;
        internal CloseButton btnClose;

        

        protected override void InitializeAction()
        {
            accountBook = this.GetControl<TreeView>("accountBook");
            btnAdd = this.GetControl<Button>("btnAdd");
            btnSave = this.GetControl<Button>("btnSave");
            btnDelete = this.GetControl<Button>("btnDelete");
            atypeBegin = this.GetControl<XWSelectorEdit>("atypeBegin");
            atypeEnd = this.GetControl<XWSelectorEdit>("atypeEnd");
            Period = this.GetControl<RadioButtonList>("Period");
            BeginPeriod = this.GetControl<HPanel>("BeginPeriod");
            beginPeriodEdit = this.GetControl<DropDownEdit>("beginPeriodEdit");
            EndPeriod = this.GetControl<HPanel>("EndPeriod");
            endPeriodEdit = this.GetControl<DropDownEdit>("endPeriodEdit");
            BeginDay = this.GetControl<HPanel>("BeginDay");
            beginDayEdit = this.GetControl<DateEdit>("beginDayEdit");
            EndDay = this.GetControl<HPanel>("EndDay");
            endDayEdit = this.GetControl<DateEdit>("endDayEdit");
            CheckWaiBiName = this.GetControl<DropDownEdit>("CheckWaiBiName");
            isAccounte = this.GetControl<CheckBox>("isAccounte");
            isNoDataShow = this.GetControl<CheckBox>("isNoDataShow");
            isMerge = this.GetControl<CheckBox>("isMerge");
            btnOk = this.GetControl<Button>("btnOk");
            btnClose = this.GetControl<CloseButton>("btnClose");


            // The cast requires Action to be a DetailCountQueryAction. Otherwise
            // InvalidCastException is thrown before any of the buttons are wired.
            DetailCountQueryAction queryAction = (DetailCountQueryAction)this.Action;
            // Add, save and delete each have their own account-book handler on the action.
            this.btnAdd.Click += new System.EventHandler(queryAction.InsertAccountBook_Click);
            this.btnSave.Click += new System.EventHandler(queryAction.SaveAccountBook_Click);
            this.btnDelete.Click += new System.EventHandler(queryAction.DeleteAccountBook_Click);
            this.Period.Change += new EventHandler(queryAction.DoDateQuery);
            this.btnOk.Click += new EventHandler(queryAction.OK_Click);
        }
    }
}
