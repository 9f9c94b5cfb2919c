/*
 * Runs the account-by-project general ledger report: one account is chosen, and the grid lists its
 * balances for each project. Initialize prepares the account-mode dropdown and zero-display
 * columns, runs the base setup, then fills the account selector from PageParams["is_Xtypeid"]. The
 * query handler copies the dialog's values into PageParams, rebuilds the grid and reloads it.
 * Choosing an account also fetches its project category from the service and stores it in
 * is_MtypeidDL. The detail button passes a clone of PageParams to a detail action for one project
 * or for all projects.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using System.Collections.Generic;
using Galbenia.Windows.Common;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Data;
using CommonClient;

using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    ///科目项目总账 
    /// </summary>
    public class AtypeMtypeBalanceAction : AssReportParenAction<AtypeMtypeBalanceForm, AtypeMtypeBalanceServiceProxy>
    {
        public override void Initialize()
        {
            // Both the mode dropdown and the zero-display columns must exist before
            // base.Initialize runs.
            InitialAccountMode(Form.ddeMode);            //加载账套模式
            AddDisplayZeroClumns();

            base.Initialize();

            (Form.edtAtype.SelectorPageParams)["CheckAssis"] = "0000100000";
            (Form.edtAtype.SelectorPageParams)["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Last };

            // Only the value is set synchronously. The name lookup is queued on the UI thread and
            // fills the text after Initialize returns.
            Form.edtAtype.Value = PageParams["is_Xtypeid"];
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
            });
        }

        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            // Shows the query dialog modally. All of the work happens in its Ok handler.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/AtypeMtypeBalanceQuery.gaml",
                                                   "IndustryTrade"));
            form.Ok += (sender1, e1) =>
            {
                // Overwrites the shared PageParams with the query values, so everything below
                // reads the new selection.
                form.PageParams.CopyTo(PageParams);
                
                // The grid columns are rebuilt before the refresh, because they depend on the
                // newly chosen mode.
                InitGrid(true);

                Form.edtAtype.Value = PageParams["is_Xtypeid"];//查询时， 主体参数赋初值
                // Unlike the department report, the name lookup here is deferred through the
                // dispatcher. The text may therefore fill in after RefreshGridData has been
                // called.
                Form.Dispatcher.BeginInvoke(()=>
                {
                    Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                });
                
                
                // Mirrors is_Xtypeid into is_AtypeId, the key that DoSelectorSelected also writes.
                PageParams["is_AtypeId"] = PageParams["is_Xtypeid"]; //科目

                RefreshGridData();
            };
        }

        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            // Index 0 of the picker means the current project and index 1 means all projects.
            var action = new CommonClient.CommonBox.MultiRadioBoxAction();
            action.PageParams["title"] = "请选择";
            action.PageParams["items"] = new string[] { "当前项目", "所有项目" };
            action.ExecuteModal();
            action.Form.Ok += (s1, e1) =>
                {
                    // A missing result counts as 0, the current project.
                    int result = action.Form.PageParams.GetValue("result", 0);
                    //如果返回结果为“当前项目”即result=0则判断当前选中项目是否为空
                    if (result == 0 && (this.grid.SelectedRowData == null ||
                        String.IsNullOrEmpty(this.grid.SelectedRowData.GetValue("typeid", string.Empty))))
                    {
                        // Reached when the current project is chosen but no row, or a row with an
                        // empty typeid, is selected. Returning here keeps the null row from being
                        // read.
                        MessageBox.Show("请选择一个项目再查看明细账。");
                        return;
                    }
                    AtypeMtypeDetailAction adaction = new AtypeMtypeDetailAction();
                    // Cloning keeps the detail window's edits separate from this report's
                    // parameters.
                    adaction.PageParams = this.PageParams.Clone();
                    //当前项目则传入行编号，否则传入空
                    adaction.PageParams["is_MtypeId"] = result == 0 ? this.grid.SelectedRowData["typeid"].ToString() : string.Empty;
                    //当前项目则传入行编号，否则传入"ALL"
                    adaction.PageParams["is_Xtypeid"] = result == 0 ? this.grid.SelectedRowData["typeid"].ToString() : "ALL";

                    // Passes true only for the all-projects choice.
                    adaction.PageParams["DetailList"] = this.GetBalanceDetailList(result != 0);
                    // Zero detail rows are shown exactly when the zero filter is off.
                    adaction.PageParams["ShowZeroDetail"] = !Form.chkFilterZero.IsChecked;
                    adaction.PageParams["DisplayMode"] = this.Form.ddeMode.Text;
                    adaction.ExecuteMDI();
                };
        }

        protected override void InitGrid(bool isLoadAType = true)
        {
            // The balance columns follow the current mode, with project code and project full name
            // as the row headings.
            InitGeneralBalanceGrid(Form.ddeMode.Text, "项目编号", "项目全名");
            base.InitGrid(true);
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            PageParams["is_AtypeId"] = (sender as XWSelectorEdit).Value;
            // Fetches the project category for the new account right after is_AtypeId is set. This
            // lookup needs that value, so the two lines cannot be swapped.
            PageParams["is_MtypeidDL"] = Service.GetMtypeID((PageParams["is_AtypeId"]).ToString());//项目大类
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The report title is the fixed text plus the current mode text.
            action.CMReportName = string.Format("科目项目总账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        public AtypeMtypeBalanceAction(AtypeMtypeBalanceForm form) : base(form) { }
        public AtypeMtypeBalanceAction() { }
        /// <summary>
        /// Loads the form layout from its gaml file.
        /// </summary>
        protected override AtypeMtypeBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeMtypeBalanceForm>("FAManage/Report/AssReport/MtypeReport/AtypeMtypeBalance.gaml");
        }
    }
}
