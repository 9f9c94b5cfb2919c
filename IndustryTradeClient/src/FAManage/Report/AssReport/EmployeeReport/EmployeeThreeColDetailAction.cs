/*
 * Drives the employee three-column detail ledger window, filtered by one employee and one account.
 * Initialize sets the account mode and the zero columns, colours the unposted and posted areas,
 * and fills both header selectors from PageParams. The grid layout follows the account-mode text.
 * Any header selection writes both current selector values back into PageParams before the base
 * handler runs.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 职员三栏明细
    /// </summary>
    public class EmployeeThreeColDetailAction : AssReportParenAction<EmployeeThreeColDetailForm, EmployeeThreeColDetailServiceProxy>
    {
        #region 初始化函数
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // Mode and zero columns are prepared before base.Initialize, so the base setup already
            // uses them.
            InitialAccountMode(Form.ddeMode);
            AddDisplayZeroClumns();
            base.Initialize();
            //设置表体background
            Form.unaccount.BackColor = "CFFAD8";
            Form.accounted.BackColor = "#F1F7F8";

            Form.edtEtype.Value = PageParams["is_Xtypeid"];

            Form.edtEtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OnlyLeafNode };
            Form.Dispatcher.BeginInvoke(() => { Form.edtEtype.Text = Service.GetBasicFullName(Form.edtEtype.Value.ToString(), "Employee", ""); });

            // The account selector gets the same assistant-check filter and leaf-only option as
            // the account-by-employee general ledger.
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "1000000000";
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OnlyLeafNode };
            // Both name lookups are queued on the dispatcher, so they run after Initialize
            // returns.
            Form.Dispatcher.BeginInvoke(delegate { Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", ""); });
        }
        /// <summary>
        /// 初始化Grid
        /// </summary>
        /// <param name="isLoadAType"></param>
        protected override void InitGrid(bool isLoadAType = true)
        {
            // The detail grid layout is chosen from the current account-mode text.
            InitGeneralDetailGrid2(Form.ddeMode.Text);
            base.InitGrid(true);
        }
        /// <summary>
        /// 表头科目改变,非总账
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Both selectors are read whichever one raised the event, so changing either one
            // refreshes both "is_EtypeId" and "is_AtypeId".
            PageParams["is_EtypeId"] = Form.edtEtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
            base.DoSelectorSelected(sender, e);
        }
        /// <summary>
        /// 设置打印标题
        /// </summary>
        /// <param name="action"></param>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // Assigned after the base call, so the title ends with the current mode, for example
            // "职员三栏明细账--" followed by the mode text.
            action.CMReportName = string.Format("职员三栏明细账--{0}", Form.ddeMode.Text);
        }
        #endregion

        #region 界面互动函数
        /// <summary>
        /// 工具栏事件-关闭
        /// </summary>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        /// <summary>
        /// 工具栏事件-刷新
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认的
        /// </summary>
        public EmployeeThreeColDetailAction(EmployeeThreeColDetailForm form) : base(form) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        public EmployeeThreeColDetailAction()
            : base() { }

        protected override EmployeeThreeColDetailForm CreateForm()
        {
            // Loads the window layout from its GAML definition.
            return GamlReader.LoadForm<EmployeeThreeColDetailForm>(@"FAManage/Report/AssReport/EmployeeReport/EmployeeThreeColDetail.gaml");
        }
        #endregion
    }
}
