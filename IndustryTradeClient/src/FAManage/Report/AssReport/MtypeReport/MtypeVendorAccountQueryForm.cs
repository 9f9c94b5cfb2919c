/*
 * Binds the material-and-vendor account query form to MtypeVendorAccountQueryAction.
 * InitializeAction fetches twenty-four controls by name into internal fields: the accountBook
 * tree, the vendor and account selectors, period and date edits, the mtype tree with its select
 * and remove buttons, and the lstMtype list. Only two events are wired, the accountBook selection
 * change and the btnOk click, both to the cast action. The other controls are only fetched and are
 * not subscribed to here.
 */
using Galbenia.Windows.Controls;
using System;
using IndustryTradeClient.FAManage.Report.AssReport.MtypeReport;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// Only btnClose is declared through an attribute. The remaining twenty-three names are looked
    /// up by string alone, so each must match a control on the form.
    /// </summary>
    [XmlPersistId("b035c5bc-0c84-49ff-982f-3f42dcc162e7")]
    [RequireControl(typeof(CloseButton), "btnClose")]
    public class MtypeVendorAccountQueryForm : Form
    {
        internal TreeView accountBook;
        internal Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal XWSelectorEdit edtAtype;
        internal XWSelectorEdit edtVendor;
        internal DropDownEdit edtVendorLevel;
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

        /// <summary>
        /// The lookups run before the cast and the two subscriptions, because both += lines
        /// dereference fields filled here.
        /// </summary>
        protected override void InitializeAction()
        {
            this.accountBook = this.GetControl<TreeView>("accountBook");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.edtVendor = this.GetControl<XWSelectorEdit>("edtVendor");
            this.edtVendorLevel = this.GetControl<DropDownEdit>("edtVendorLevel");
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

            // If Action is not a MtypeVendorAccountQueryAction, the cast throws
            // InvalidCastException and no handler is attached.
            MtypeVendorAccountQueryAction action = (MtypeVendorAccountQueryAction)this.Action;
            // SelectionChanged carries plain EventArgs, so OnAccountBookSelectionChanged must read
            // the tree itself to find the chosen node.
            this.accountBook.SelectionChanged += new EventHandler(action.OnAccountBookSelectionChanged);
            // btnOk is the only button with a handler subscribed here. The add, save, delete and
            // the four select and remove buttons get none.
            this.btnOk.Click += new EventHandler(action.OK_Click);
        }
    }
}
