/*
 * Drives the department three-column balance report page. Initialize seeds the department and
 * account editors from page parameters and resolves their display names on the dispatcher. The
 * query button opens a modal query page, and on OK it copies the parameters back, refreshes the
 * editors and rebuilds and reloads the grid. Selector changes write the editor values back into
 * PageParams before the base handler runs. The detail button opens a detail report with a cloned
 * copy of the parameters and the current display mode.
 */
using System;
using System.Collections.Generic;

using IndustryTradeClient.FAManage.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    public class DepartmentThreeColBalanceAction : AssReportParenAction<DepartmentThreeColBalanceForm, DepartmentThreeColBalanceServiceProxy>
    {
        public DepartmentThreeColBalanceAction(DepartmentThreeColBalanceForm form)
            : base(form)
        {
        }

        public DepartmentThreeColBalanceAction()
        {
        }

        protected override DepartmentThreeColBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<DepartmentThreeColBalanceForm>("FAManage/Report/AssReport/DepartmentReport/DepartmentThreeColBalance.gaml");
        }

        /// <summary>
        /// 重载Initialize()方法
        /// </summary>
        public override void Initialize()
        {
            
            // Account mode setup and the zero-display columns are both done before base.Initialize
            // is called.
            InitialAccountMode(Form.ddeMode);//期初、期末切换

            AddDisplayZeroClumns();

            base.Initialize();
            // Department and account editors start from the page parameters "is_Xtypeid" and
            // "is_AtypeId".
            Form.edtDtype.Value = PageParams["is_Xtypeid"];
            // Both selectors are given the IsLearnCheck select option.
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.IsLearnCheck };
            Form.edtDtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.IsLearnCheck };
            // Name lookups are queued on the dispatcher, so the editor text is filled in after
            // Initialize returns.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtDtype.Text = Service.GetBasicFullName(Form.edtDtype.Value.ToString(), "Department", string.Empty);
            });
            // The account selector gets the same assist code that the InitGrid comment names for
            // departments.
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0001000000";
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", string.Empty);
            });

        }
        //--------------------------------------------------------------
        /// <summary>
        /// 查询按钮点击处理
        /// </summary>
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            var form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/DepartmentReport/DepartmentThreeColBalanceQuery.gaml", "IndustryTrade"));
            // Everything below runs only when the query page is confirmed. Cancelling leaves
            // parameters and grid unchanged.
            form.Ok += (sender1, e1) =>
            {
                //复制数据。
                form.PageParams.CopyTo(PageParams);
                // Editor names are resolved synchronously here, unlike the deferred lookups in
                // Initialize.
                Form.edtDtype.Value = PageParams["is_Xtypeid"];
                Form.edtDtype.Text = Service.GetBasicFullName(Form.edtDtype.Value.ToString(), "Department", string.Empty);
                Form.edtAtype.Value = PageParams["is_AtypeId"];
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", string.Empty);
                // "is_DtypeId" is kept equal to the department id chosen in the query.
                PageParams["is_DtypeId"] = PageParams["is_Xtypeid"];
                PageParams["is_Xtypeid"] = PageParams["is_Xtypeid"];
                // Grid columns are rebuilt first, then number-column events are attached, then
                // data is loaded.
                InitGrid();
                SetNumberColumnsEvent();
                RefreshGridData();
            };
        }
        /// <summary>
        /// 明细按钮点击处理
        /// </summary>
        internal void DoBtnDetailClick(object sender,EventArgs e)
        {
            DepartmentThreeColDetailAction doaction = new DepartmentThreeColDetailAction();
            // A clone is passed so the detail page can change its parameters without touching this
            // page's PageParams.
            doaction.PageParams = PageParams.Clone();
            doaction.PageParams["DisplayMode"] = Form.ddeMode.Text;
            doaction.ExecuteMDI();
        }
        /// <summary>
        /// 设置网格显示列集合。辅助项类型为0001000000(部门)
        /// </summary>
        protected override void InitGrid(bool isLoadAType = true)
        {
            // Columns depend on the current display mode text, so a mode change needs a fresh
            // InitGrid.
            InitGeneralDetailGrid3(Form.ddeMode.Text);
            base.InitGrid();
        }
        /// <summary>
        /// 选择处理
        /// </summary>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Both department keys receive the editor value so that later loads see the current
            // selection.
            PageParams["is_Xtypeid"] = Form.edtDtype.Value;
            PageParams["is_DtypeId"] = Form.edtDtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
            base.DoSelectorSelected(sender, e);
        }
        /// <summary>
        /// 重写设置CM报表标题方法
        /// </summary>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title set by the base is replaced with the report name plus the current display
            // mode.
            action.CMReportName = string.Format("部门三栏总账--{0}",Form.ddeMode.Text);
        }
        /// <summary>
        /// 关闭按钮点击处理
        /// </summary>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        /// <summary>
        /// 刷新按钮点击处理
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            // Reloads data using the current PageParams without rebuilding columns.
            RefreshGridData();
        }
    }
}
