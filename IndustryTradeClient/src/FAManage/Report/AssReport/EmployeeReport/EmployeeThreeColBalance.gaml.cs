/*
 * Drives the employee three-column balance report page: it loads the form layout, fills the
 * employee and auxiliary-account selectors from the page parameters, and rebuilds and refreshes
 * the grid when a query is confirmed. Page parameters are the shared state. is_Xtypeid, is_EtypeId
 * and is_AtypeId are written from the query dialog or the selectors, and the base class reads them
 * when it builds the grid and fetches data. The display mode chosen in ddeMode shapes the grid
 * layout, the report title and the detail page that opens from here.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using System;
using IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 员工三栏余额表Action类
    /// </summary>
    public class EmployeeThreeColBalanceAction : AssReportParenAction<EmployeeThreeColBalanceForm, EmployeeThreeColBalanceServiceProxy>
    {
        #region 构造与窗体实例化

        public EmployeeThreeColBalanceAction(EmployeeThreeColBalanceForm form)
            : base(form)
        {
        }

        public EmployeeThreeColBalanceAction()
        {
        }

        /// <summary>
        /// 创建窗体
        /// </summary>
        /// <returns></returns>
        protected override EmployeeThreeColBalanceForm CreateForm()
        {
            // The form is built from the gaml layout at this relative path, so moving the layout
            // file means changing this string.
            return GamlReader.LoadForm<EmployeeThreeColBalanceForm>(@"FAManage/Report/AssReport/EmployeeReport/EmployeeThreeColBalance.gaml");
        }
        #endregion

        #region 窗体初始化
        /// <summary>
        /// 初始化(界面初始化)
        /// </summary>
        public override void Initialize()
        {
            InitialAccountMode(Form.ddeMode);  //初始化帐簿模式
            AddDisplayZeroClumns();
            base.Initialize();

            // Only the employee id from is_Xtypeid is set here; the readable name is filled in by
            // the queued call below.
            Form.edtEtype.Value = this.PageParams["is_Xtypeid"];

            this.Form.edtAtype.SelectorPageParams["SelectOption"] = new System.Collections.Generic.List<BaseSelectOption> { BaseSelectOption.NoDataRight };
            this.Form.edtEtype.SelectorPageParams["SelectOption"] = new System.Collections.Generic.List<BaseSelectOption> { BaseSelectOption.NoDataRight };

            // The name lookup is queued on the form's dispatcher and runs later, not inline.
            // ToString on the value relies on is_Xtypeid having been supplied in the page
            // parameters.
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                this.Form.edtEtype.Text = this.Service.GetBasicFullName(this.Form.edtEtype.Value.ToString(), "Employee", "");
            });


            // The auxiliary-account selector gets a fixed CheckAssis flag string before its value
            // is set from is_AtypeId.
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "1000000000";
            this.Form.edtAtype.Value = this.PageParams["is_AtypeId"];
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                this.Form.edtAtype.Text = this.Service.GetBasicFullName(this.Form.edtAtype.Value.ToString(), "AtypeCW", "");
            });
        }
        #endregion

        #region 按钮控制

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        /// <param name="sender">控件</param>
        /// <param name="e">事件</param>
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            //取查询条件
            var queryForm = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/EmployeeReport/EmployeeThreeColBalanceQuery.gaml", "IndustryTrade"));
            // Nothing changes unless the dialog raises Ok; this handler is the only reaction to
            // the dialog here.
            queryForm.Ok += (sender1, e1) =>
            {
                // The parameters are copied first so that every lookup below reads the values the
                // user just chose.
                queryForm.PageParams.CopyTo(this.PageParams);

                //设置员工与辅助核算项目
                Form.edtEtype.Value = this.PageParams["is_Xtypeid"];
                Form.edtEtype.Text = this.Service.GetBasicFullName(Form.edtEtype.Value.ToString(), "Employee", "");

                Form.edtAtype.Value = this.PageParams["is_AtypeId"];
                Form.edtAtype.Text = this.Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                // is_EtypeId is kept equal to the employee id chosen in the dialog. The next line
                // writes is_Xtypeid back from the control, which was itself set from that same
                // parameter.
                this.PageParams["is_EtypeId"] = this.PageParams["is_Xtypeid"]; 

                this.PageParams["is_Xtypeid"] = Form.edtEtype.Value;
                

                //重绘统计表,查询数据
                InitGrid();
                // Column events are attached only after InitGrid has rebuilt the columns for the
                // current mode, and data is loaded last onto that grid.
                SetNumberColumnsEvent();
                RefreshGridData();
            };
        }

        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            EmployeeThreeColDetailAction action = new EmployeeThreeColDetailAction();

            // The detail page receives a clone of the current parameters plus the display mode
            // text, so it opens on the same employee, account and mode.
            action.PageParams = this.PageParams.Clone();
            action.PageParams["DisplayMode"] = this.Form.ddeMode.Text;

            action.ExecuteMDI();
        }
        #endregion

        #region 窗体+表格

        /// <summary>
        /// 初始化表格
        /// </summary>
        protected override void InitGrid(bool isLoadAType = true)
        {
            // The grid layout is chosen from the display mode text. The base call always passes
            // true, whatever isLoadAType holds.
            InitGeneralDetailGrid3(Form.ddeMode.Text);
            base.InitGrid(true);
        }

        /// <summary>
        /// 过滤选择数据 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // All three parameters are refreshed from the controls before the base handler runs,
            // so the base sees the current selections.
            this.PageParams["is_Xtypeid"] = Form.edtEtype.Value;  //员工代码取值（onlyCodeDelTrue排除没有代码的记录）
            this.PageParams["is_EtypeId"] = Form.edtEtype.Value;  //员工代码取值（onlyCodeDelTrue排除没有代码的记录）
            this.PageParams["is_AtypeId"] = Form.edtAtype.Value;  //辅助核算类型
            base.DoSelectorSelected(sender, e);
        }

        //设置报表名称
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title carries the display mode, for example 职员三栏总账-- followed by the ddeMode
            // text.
            action.CMReportName = string.Format("职员三栏总账--{0}", Form.ddeMode.Text);
        }

        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// Reloads data with the current parameters, without rebuilding the grid or reopening the
        /// query dialog.
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            this.RefreshGridData();
        }




        #endregion
    }
}
