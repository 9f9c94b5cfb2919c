/*
 * Binds the controls of the department analysis condition form for
 * MtypeDepartmentAnalysisConditionAction. InitializeAction looks up the same twenty-six named
 * controls as the customer condition form and stores them in internal fields. It then casts
 * this.Action to MtypeDepartmentAnalysisConditionAction and subscribes no events in this method.
 * The two condition forms differ only in the class name and the action type named in the Action
 * attribute and in the cast.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using IndustryTradeClient;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    [Action(typeof(MtypeDepartmentAnalysisConditionAction))]
    public class MtypeDepartmentAnalysisConditionForm : Form
    {

        #region Element

        #region ctrl

        /// <summary>
        /// Internal fields stay null until InitializeAction fills them; other code in the assembly
        /// can reach the controls once that has run.
        /// </summary>
        internal TreeView accountBook;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal XWSelectorEdit edtAtype;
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
        internal Button btnOk;

        /// <summary>
        /// 窗口初始化
        /// </summary>
        protected override void InitializeAction()
        {
            // Each GetControl key matches its field name; "btnOk" uses a lowercase k, as in the
            // customer condition form, not "btnOK".
            accountBook = GetControl<TreeView>("accountBook");
            btnAdd = GetControl<Button>("btnAdd");
            btnSave = GetControl<Button>("btnSave");
            btnDelete = GetControl<Button>("btnDelete");
            // edtAtype is fetched as an XWSelectorEdit, a control the AtypeAnalysis condition
            // forms do not have; no SelectorSelected handler is attached here.
            edtAtype = GetControl<XWSelectorEdit>("edtAtype");
            chkInit = GetControl<CheckBox>("chkInit");
            chkDebit = GetControl<CheckBox>("chkDebit");
            chkLend = GetControl<CheckBox>("chkLend");
            chkBalance = GetControl<CheckBox>("chkBalance");
            // rblTimeBy and both the period panel and the date panel are fetched, but no Change
            // handler is attached to rblTimeBy in this method.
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
            btnOk = GetControl<Button>("btnOk");

            // Throws InvalidCastException if this.Action is not a
            // MtypeDepartmentAnalysisConditionAction, the type given in this class's Action
            // attribute.
            MtypeDepartmentAnalysisConditionAction action = (MtypeDepartmentAnalysisConditionAction)this.Action;
        }
        #endregion

        #endregion
    }
}
