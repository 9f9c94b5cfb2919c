using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport {
    public class MtypeDepartmentAccountQueryForm : Form {
        internal TreeView accountBook;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal XWSelectorEdit edtAtype;
        internal XWSelectorEdit edtDepartment;
        internal DropDownEdit edtDepartmentLevel;
        internal TreeView mtypeSelect;
        internal RadioButtonList PeriodOrDate;
        internal VPanel PeriodPanel;
        internal DropDownEdit edtBeginPeriod;
        internal DropDownEdit edtEndPeriod;
        internal VPanel DatePanel;
        internal DateEdit edtBeginDate;
        internal DateEdit edtEndDate;
        internal CheckBox chkAccount;
        internal SpinEdit edtMtypeLastLevel;
        internal Button btnSelect;
        internal Button btnRemove;
        internal Button btnAllSelect;
        internal Button btnAllRemove;
        internal ListBox lstMtype;
        internal Button btnOk;
        internal CloseButton btnClose;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction() {
            this.accountBook = this.GetControl<TreeView>("accountBook");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.edtDepartment = this.GetControl<XWSelectorEdit>("edtDepartment");
            this.edtDepartmentLevel = this.GetControl<DropDownEdit>("edtDepartmentLevel");
            this.mtypeSelect = this.GetControl<TreeView>("mtypeSelect");
            this.PeriodOrDate = this.GetControl<RadioButtonList>("PeriodOrDate");
            this.PeriodPanel = this.GetControl<VPanel>("PeriodPanel");
            this.edtBeginPeriod = this.GetControl<DropDownEdit>("edtBeginPeriod");
            this.edtEndPeriod = this.GetControl<DropDownEdit>("edtEndPeriod");
            this.DatePanel = this.GetControl<VPanel>("DatePanel");
            this.edtBeginDate = this.GetControl<DateEdit>("edtBeginDate");
            this.edtEndDate = this.GetControl<DateEdit>("edtEndDate");
            this.chkAccount = this.GetControl<CheckBox>("chkAccount");
            this.edtMtypeLastLevel = this.GetControl<SpinEdit>("edtMtypeLastLevel");
            this.btnSelect = this.GetControl<Button>("btnSelect");
            this.btnRemove = this.GetControl<Button>("btnRemove");
            this.btnAllSelect = this.GetControl<Button>("btnAllSelect");
            this.btnAllRemove = this.GetControl<Button>("btnAllRemove");
            this.lstMtype = this.GetControl<ListBox>("lstMtype");
            this.btnOk = this.GetControl<Button>("btnOk");
            this.btnClose = this.GetControl<CloseButton>("btnClose");
            var action = ((MtypeDepartmentAccountQueryAction)(this.Action));
            this.accountBook.SelectionChanged += new System.EventHandler(action.OnAccountBookSelectionChanged);
            this.btnOk.Click += new System.EventHandler(action.OK_Click);
        }
    }
}
