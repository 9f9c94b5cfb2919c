/*
 * Runs the department account detail report form. Initialize loads the account mode list and
 * zero-display columns, runs the base setup, and then preselects the department selector from page
 * parameter is_Xtypeid. The selector's full name is looked up through the service on a later
 * dispatcher pass. InitGrid chooses the general detail layout from the selected mode text. A new
 * selection is written back into page parameters before the base class handles it.
 */
using System;
using System.Collections.Generic;

using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    public class DepartmentAtypeDetailAction : AssReportParenAction<DepartmentAtypeDetailForm, DepartmentAtypeDetailServiceProxy>
    {
        public DepartmentAtypeDetailAction(DepartmentAtypeDetailForm form) : base(form) { }

        public DepartmentAtypeDetailAction() { }

        protected override DepartmentAtypeDetailForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<DepartmentAtypeDetailForm>("FAManage/Report/AssReport/DepartmentReport/DepartmentAtypeDetail.gaml");
        }

        public override void Initialize()
        {
            // Mode list and zero-display columns are set up ahead of base.Initialize; InitGrid
            // below reads the mode text to pick the grid layout.
            InitialAccountMode(this.Form.ddeMode);
            AddDisplayZeroClumns();

            base.Initialize();

            Form.unaccount.BackColor = "CFFAD8";
            Form.accounted.BackColor = "#F1F7F8";
            Form.edtDtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.AssitsSelect };
            // Preselects the department from is_Xtypeid, the same key DoSelectorSelected writes,
            // so a reopened page keeps the last choice.
            Form.edtDtype.Value=PageParams["is_Xtypeid"];

            // The name lookup is queued on the dispatcher, so the selector text is filled after
            // Initialize returns, using the value set just above and the "Department" category.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtDtype.Text = Service.GetBasicFullName(Form.edtDtype.Value.ToString(), "Department", string.Empty);
            });
        }

        protected override void InitGrid(bool isLoadAType = true)
        {
            base.InitGeneralDetailGrid(Form.ddeMode.Text);
            base.InitGrid();
        }


        internal override void DoSelectorSelected(object sender, Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            // Stores the selection under both is_DtypeId and is_Xtypeid before the base class
            // handles it; Initialize reads is_Xtypeid back.
            PageParams["is_DtypeId"] = (sender as XWSelectorEdit).Value;
            PageParams["is_Xtypeid"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // Title is the fixed report name, "--", then the current mode text, so the printed
            // name follows the mode choice.
            action.CMReportName = string.Format("部门科目明细账--{0}", Form.ddeMode.Text);
        }

        #region 按钮事件

        /// <summary>
        /// 单击关闭按钮
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        #endregion
    }
}
