using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls.Primitives;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport {
    public class MtypeEmployeeAccountQueryForm : Form {
        /// <summary>
        /// 树形
        /// </summary>
        internal TreeView accountBook;
        /// <summary>
        /// 添加
        /// </summary>
        internal Button btnAdd;
        /// <summary>
        /// 保存
        /// </summary>
        internal Button btnSave;
        /// <summary>
        /// 删除
        /// </summary>
        internal Button btnDelete;
        /// <summary>
        /// 科目
        /// </summary>
        internal XWSelectorEdit edtAtype;
        /// <summary>
        /// 职员
        /// </summary>
        internal XWSelectorEdit edtEmployee;
        /// <summary>
        /// 职员级次
        /// </summary>
        internal DropDownEdit edtEmployeeLevel;
        /// <summary>
        /// 树形
        /// </summary>
        internal TreeView mtypeSelect;
        /// <summary>
        /// 选项
        /// </summary>
        internal RadioButtonList PeriodOrDate;
        /// <summary>
        /// 期间面板
        /// </summary>
        internal VPanel PeriodPanel;
        /// <summary>
        /// 期初
        /// </summary>
        internal DropDownEdit edtBeginPeriod;
        /// <summary>
        /// 期末
        /// </summary>
        internal DropDownEdit edtEndPeriod;
        /// <summary>
        /// 日期面板
        /// </summary>
        internal VPanel DatePanel;
        /// <summary>
        /// 开始日期
        /// </summary>
        internal DateEdit edtBeginDate;
        /// <summary>
        /// 结束日期
        /// </summary>
        internal DateEdit edtEndDate;
        /// <summary>
        /// 包含未记账凭证
        /// </summary>
        internal CheckBox chkAccount;
        /// <summary>
        /// 部门显示级次
        /// </summary>
        internal SpinEdit edtMtypeLastLevel;
        /// <summary>
        /// 选择
        /// </summary>
        internal Button btnSelect;
        /// <summary>
        /// 移除
        /// </summary>
        internal Button btnRemove;
        /// <summary>
        /// 全部选择
        /// </summary>
        internal Button btnAllSelect;
        /// <summary>
        /// 全部移除
        /// </summary>
        internal Button btnAllRemove;
        /// <summary>
        /// 选择列表
        /// </summary>
        internal ListBox lstMtype;
        /// <summary>
        /// 确定
        /// </summary>
        internal Button btnOk;
        /// <summary>
        /// 关闭
        /// </summary>
        internal CloseButton btnClose;

        /// <summary>初始化 MtypeEmployeeAccountQueryAction。</summary>
        protected override void InitializeAction() {
            accountBook = GetControl<TreeView>("accountBook");
            btnAdd = GetControl<Button>("btnAdd");
            btnSave = GetControl<Button>("btnSave");
            btnDelete = GetControl<Button>("btnDelete");
            edtAtype = GetControl<XWSelectorEdit>("edtAtype");
            edtEmployee = GetControl<XWSelectorEdit>("edtEmployee");
            edtEmployeeLevel = GetControl<DropDownEdit>("edtEmployeeLevel");
            mtypeSelect = GetControl<TreeView>("mtypeSelect");
            PeriodOrDate = GetControl<RadioButtonList>("PeriodOrDate");
            PeriodPanel = GetControl<VPanel>("PeriodPanel");
            edtBeginPeriod = GetControl<DropDownEdit>("edtBeginPeriod");
            edtEndPeriod = GetControl<DropDownEdit>("edtEndPeriod");
            DatePanel = GetControl<VPanel>("DatePanel");
            edtBeginDate = GetControl<DateEdit>("edtBeginDate");
            edtEndDate = GetControl<DateEdit>("edtEndDate");
            chkAccount = GetControl<CheckBox>("chkAccount");
            edtMtypeLastLevel = GetControl<SpinEdit>("edtMtypeLastLevel");
            btnSelect = GetControl<Button>("btnSelect");
            btnRemove = GetControl<Button>("btnRemove");
            btnAllSelect = GetControl<Button>("btnAllSelect");
            btnAllRemove = GetControl<Button>("btnAllRemove");
            lstMtype = GetControl<ListBox>("lstMtype");
            btnOk = GetControl<Button>("btnOk");
            btnClose = GetControl<CloseButton>("btnClose");
          MtypeEmployeeAccountQueryAction activeAction = (MtypeEmployeeAccountQueryAction)this.Action;
            accountBook.SelectionChanged += new System.EventHandler(activeAction.OnAccountBookSelectionChanged);
            btnOk.Click += new EventHandler(activeAction.OK_Click);
        }
    }
}
