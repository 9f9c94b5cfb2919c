/*
 * Binds the vendor analysis condition form to AtypeVendorAnalysisConditionAction. It has the same
 * twenty-five controls as the item analysis condition form, fetched by name into internal fields.
 * It then casts this.Action to AtypeVendorAnalysisConditionAction and subscribes two handlers.
 * When rblTimeBy changes, rblTimeBy_Change runs, and clicking btnOK runs OK_Click. Both pnlPeriod
 * with its period drop-downs and pnlDate with its date editors are looked up, whichever time
 * option is selected.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
    [Action(typeof(AtypeVendorAnalysisConditionAction))]
    public class AtypeVendorAnalysisConditionForm : Form
    {

        #region Element

        #region 控件

        /// <summary>
        /// Internal fields stay null until InitializeAction assigns them; code elsewhere in the
        /// assembly can reach them only after that.
        /// </summary>
        internal TreeView accountBook;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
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
        internal Button btnOK;

        /// <summary>
        /// Subscriptions come after all lookups, since += on rblTimeBy or btnOK while it is still
        /// null would throw NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each GetControl key matches the field name it fills, including the capital-K "btnOK"
            // at the end of this block.
            accountBook = GetControl<TreeView>("accountBook");
            btnAdd = GetControl<Button>("btnAdd");
            btnSave = GetControl<Button>("btnSave");
            btnDelete = GetControl<Button>("btnDelete");
            chkInit = GetControl<CheckBox>("chkInit");
            chkDebit = GetControl<CheckBox>("chkDebit");
            chkLend = GetControl<CheckBox>("chkLend");
            chkBalance = GetControl<CheckBox>("chkBalance");
            rblTimeBy = GetControl<RadioButtonList>("rblTimeBy");
            pnlPeriod = GetControl<VPanel>("pnlPeriod");
            cmbBeginPeriod = GetControl<DropDownEdit>("cmbBeginPeriod");
            cmbEndPeriod = GetControl<DropDownEdit>("cmbEndPeriod");
            pnlDate = GetControl<VPanel>("pnlDate");
            edtBeginDate = GetControl<DateEdit>("edtBeginDate");
            edtEndDate = GetControl<DateEdit>("edtEndDate");
            chkUnAccountVoucher = GetControl<CheckBox>("chkUnAccountVoucher");
            cmbLevel = GetControl<DropDownEdit>("cmbLevel");
            edtLevel = GetControl<SpinEdit>("edtLevel");
            tvXtype = GetControl<TreeView>("tvXtype");
            btnSelect = GetControl<Button>("btnSelect");
            btnRemove = GetControl<Button>("btnRemove");
            btnSelectAll = GetControl<Button>("btnSelectAll");
            btnRemoveAll = GetControl<Button>("btnRemoveAll");
            lbSelected = GetControl<ListBox>("lbSelected");
            btnOK = GetControl<Button>("btnOK");

            // Throws InvalidCastException if this.Action is not an
            // AtypeVendorAnalysisConditionAction, the type given in this class's Action attribute.
            AtypeVendorAnalysisConditionAction action = (AtypeVendorAnalysisConditionAction)this.Action;

            // Only rblTimeBy.Change and btnOK.Click are wired here; every other fetched control
            // has no handler attached in this method.
            this.rblTimeBy.Change += new System.EventHandler(action.rblTimeBy_Change);
            this.btnOK.Click += new System.EventHandler(action.OK_Click);

        }

        #endregion 控件

        #region 事件

        #endregion 事件

        #endregion 元素

    }
}
