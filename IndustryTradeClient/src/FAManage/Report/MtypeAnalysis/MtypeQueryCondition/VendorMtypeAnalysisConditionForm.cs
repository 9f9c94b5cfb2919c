/*
 * Prepares the vendor material analysis condition form by looking up twenty-six named controls
 * into internal fields. These cover the accountBook tree with add, save and delete buttons, the
 * account selector, and the init, debit, lend and balance check boxes. They also cover the
 * rblTimeBy choice with its period and date panels, the level drop-down and spin edit, the tvXtype
 * tree with its select and remove buttons, the lbSelected list and btnOk. No RequireControl
 * attributes are declared, so every control is found by its string name alone. The fields are
 * internal, so other types in this assembly, such as the action, can reach them.
 */
using Galbenia.Windows.Controls;
using System;
using IndustryTradeClient.FAManage.Report.AtypeAnalysis;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition
{
    /// <summary>
    /// The persistence id attribute is the only attribute on this class.
    /// </summary>
    [XmlPersistId("28bba6be-7768-42be-81dc-6be681f12c66")]
    public class VendorMtypeAnalysisConditionForm : Form
    {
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

        protected override void InitializeAction()
        {
            // Each GetControl pairs a control name on the form with the type the field expects,
            // and a renamed control must be renamed here as well.
            this.accountBook = this.GetControl<TreeView>("accountBook");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.chkInit = this.GetControl<CheckBox>("chkInit");
            this.chkDebit = this.GetControl<CheckBox>("chkDebit");
            this.chkLend = this.GetControl<CheckBox>("chkLend");
            this.chkBalance = this.GetControl<CheckBox>("chkBalance");
            // rblTimeBy sits beside pnlPeriod and pnlDate. Each panel holds its own begin and end
            // edits: drop-downs for periods, DateEdits for dates.
            this.rblTimeBy = this.GetControl<RadioButtonList>("rblTimeBy");
            this.pnlPeriod = this.GetControl<VPanel>("pnlPeriod");
            this.cmbBeginPeriod = this.GetControl<DropDownEdit>("cmbBeginPeriod");
            this.cmbEndPeriod = this.GetControl<DropDownEdit>("cmbEndPeriod");
            this.pnlDate = this.GetControl<VPanel>("pnlDate");
            this.edtBeginDate = this.GetControl<DateEdit>("edtBeginDate");
            this.edtEndDate = this.GetControl<DateEdit>("edtEndDate");
            this.chkUnAccountVoucher = this.GetControl<CheckBox>("chkUnAccountVoucher");
            this.cmbLevel = this.GetControl<DropDownEdit>("cmbLevel");
            this.edtLevel = this.GetControl<SpinEdit>("edtLevel");
            // tvXtype, the four select and remove buttons and lbSelected are fetched together as
            // one group of controls.
            this.tvXtype = this.GetControl<TreeView>("tvXtype");
            this.btnSelect = this.GetControl<Button>("btnSelect");
            this.btnRemove = this.GetControl<Button>("btnRemove");
            this.btnSelectAll = this.GetControl<Button>("btnSelectAll");
            this.btnRemoveAll = this.GetControl<Button>("btnRemoveAll");
            this.lbSelected = this.GetControl<ListBox>("lbSelected");
            this.btnOk = this.GetControl<Button>("btnOk");

            VendorMtypeAnalysisConditionAction action = (VendorMtypeAnalysisConditionAction)this.Action;
        }
    }
}
