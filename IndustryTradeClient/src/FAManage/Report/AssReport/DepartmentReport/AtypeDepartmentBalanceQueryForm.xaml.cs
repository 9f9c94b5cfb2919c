/*
 * Connects a query-definition dialog to an AtypeDepartmentBalanceQueryAction. InitializeAction
 * fetches each control by string name into its field, then casts Action to that action type. It
 * wires Loaded, the tree's node rendering, the add, save and delete buttons, the Period radio list
 * and the OK button to the action's handlers. The period and day panels, their four inputs,
 * edtAtype, chkAccount and btnClose are fetched but get no event in this method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    public class AtypeDepartmentBalanceQueryForm : Form
    {
        /// <summary>
        /// 查询参数
        /// </summary>
        internal HiddenField queryParams;
        /// <summary>
        /// 部门余额表——查询定义GRID控件
        /// </summary>
        internal TreeView mySummary;
        /// <summary>
        /// Its Click runs DoAddSummary, as wired in InitializeAction.
        /// </summary>
        internal Galbenia.Windows.Controls.Button btnAdd;
        /// <summary>
        /// 保存部门余额表查询定义
        /// </summary>
        internal Galbenia.Windows.Controls.Button btnSave;
        /// <summary>
        /// 删除部门余额表查询定义
        /// </summary>
        internal Galbenia.Windows.Controls.Button btnDelete;
        /// <summary>
        /// 本年度/历史余额切换
        /// </summary>
        internal RadioButtonList Period;
        /// <summary>
        /// 会计期间Panel
        /// </summary>
        internal VPanel PeriodPanel;
        /// <summary>
        /// 起始期间
        /// </summary>
        internal DropDownEdit beginPeriodEdit;
        /// <summary>
        /// 结束期间
        /// </summary>
        internal DropDownEdit endPeriodEdit;
        /// <summary>
        /// 日期执行期间Panel
        /// </summary>
        internal VPanel DayPanel;
        /// <summary>
        /// 起始日期
        /// </summary>
        internal DateEdit beginDayEdit;
        /// <summary>
        /// 结束日期
        /// </summary>
        internal DateEdit endDayEdit;
        /// <summary>
        /// 核算属性
        /// </summary>
        internal XWSelectorEdit edtAtype;
        /// <summary>
        /// 科目核算属性优先
        /// </summary>
        internal CheckBox chkAccount;
        /// <summary>
        /// 确定按钮
        /// </summary>
        internal Galbenia.Windows.Controls.Button btnOk;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        internal CloseButton btnClose;
        /// <summary>
        /// DebuggerNonUserCode makes the debugger treat this method as non-user code, so with Just
        /// My Code on, stepping passes over it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.mySummary = this.GetControl<TreeView>("mySummary");
            this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            this.btnDelete = this.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            this.Period = this.GetControl<RadioButtonList>("Period");
            this.PeriodPanel = this.GetControl<VPanel>("PeriodPanel");
            this.beginPeriodEdit = this.GetControl<DropDownEdit>("beginPeriodEdit");
            this.endPeriodEdit = this.GetControl<DropDownEdit>("endPeriodEdit");
            this.DayPanel = this.GetControl<VPanel>("DayPanel");
            this.beginDayEdit = this.GetControl<DateEdit>("beginDayEdit");
            this.endDayEdit = this.GetControl<DateEdit>("endDayEdit");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.chkAccount = this.GetControl<CheckBox>("chkAccount");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnClose = this.GetControl<CloseButton>("btnClose");
            // The explicit cast throws InvalidCastException if Action is not an
            // AtypeDepartmentBalanceQueryAction. Every handler below is bound to this one local.
            AtypeDepartmentBalanceQueryAction action = ((AtypeDepartmentBalanceQueryAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // TreeNodeRendering is typed with TreeNodeRenderingEventArgs, so DoTreeNodeRendering
            // must accept that argument type.
            this.mySummary.TreeNodeRendering += new System.EventHandler<TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.btnAdd.Click += new System.EventHandler(action.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(action.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(action.DoDeleSummary);
            // Period raises Change, not Click, and that event goes to DoDateQuery. The period and
            // day panels and their inputs have no subscription of their own here.
            this.Period.Change += new System.EventHandler(action.DoDateQuery);
            // btnOk's Click runs DoBtnOk. The CloseButton btnClose gets no handler in this method.
            this.btnOk.Click += new System.EventHandler(action.DoBtnOk);
        }
    }
}
