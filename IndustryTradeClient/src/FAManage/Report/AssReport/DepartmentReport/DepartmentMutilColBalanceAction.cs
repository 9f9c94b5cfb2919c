/*
 * Runs the department multi-column balance report. Initialize adds the zero-display columns before
 * base initialization, then loads the department and account selectors from PageParams. The full
 * names for both selectors are resolved through the service in Dispatcher.BeginInvoke callbacks.
 * On Ok, the query button copies the query page's parameters into PageParams, resolves both
 * selector names at once, mirrors is_Xtypeid into is_DtypeId, rebuilds the grid columns and
 * reloads the data. Row rendering shades every row that has no comment text.
 */
using System;
using System.Collections.Generic;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;

using Proxy = IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// 部门多栏余额表动作
    /// </summary>
    public class DepartmentMutilColBalanceAction : AssReportParenAction<DepartmentMutilColBalanceForm, Proxy.DepartmentMutilColBalanceServiceProxy>
    {

        /// <summary>
        /// 设置动作的初始值以及构造相关服务。
        /// </summary>
        public override void Initialize()
        {
            // Zero-display columns are added ahead of base.Initialize, the same order the
            // three-column detail action uses.
            this.AddDisplayZeroClumns();

            base.Initialize();

            this.Form.edtDtype.Value = this.PageParams["is_Xtypeid"];
            // Limits the department selector to the CSO_MXZHSXM select option.
            this.Form.edtDtype.SelectorPageParams["SelectOption"] = new System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption>() { BaseSelectOption.CSO_MXZHSXM };

            // The name lookup runs later on the control's dispatcher, so it reads the Value
            // assigned just above.
            Form.edtDtype.Dispatcher.BeginInvoke(() =>
            {
                this.Form.edtDtype.Text = this.Service.GetBasicFullName(this.Form.edtDtype.Value.ToString(), "Department", "");
            });

            this.Form.edtAtype.Value = this.PageParams["is_AtypeId"];

            Form.edtAtype.Dispatcher.BeginInvoke(() =>
            {
                this.Form.edtAtype.Text = this.Service.GetBasicFullName(this.Form.edtAtype.Value.ToString(), "AtypeCW", "");
            });

        }

#region 数据操作

        /// <summary>
        /// 科目查询按钮被单击后，被调用。
        /// </summary>
        internal void DoBtnQueryClick(object sender, System.EventArgs e)
        {
            var form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/AssReport/DepartmentReport/DepartmentMutilColBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += (sender1, e1) =>
            {
                // In this handler the names are resolved directly, not deferred, since the
                // selectors' values are set in the same step.
                form.PageParams.CopyTo(this.PageParams);
                //更新科目
                this.Form.edtDtype.Value = this.PageParams["is_Xtypeid"];
                this.Form.edtDtype.Text = this.Service.GetBasicFullName(this.Form.edtDtype.Value.ToString(), "Department", "");

                // is_DtypeId is kept equal to is_Xtypeid, the same key DoSelectorSelected fills
                // from the selector.
                this.PageParams["is_DtypeId"] = this.PageParams["is_Xtypeid"];

                this.Form.edtAtype.Value = this.PageParams["is_AtypeId"];
                this.Form.edtAtype.Text = this.Service.GetBasicFullName(this.Form.edtAtype.Value.ToString(), "AtypeCW", "");

                //重新初始化表格列
                this.InitGrid();
                this.SetNumberColumnsEvent();

                //刷新表格数据
                this.RefreshGridData();
            };
        }
#endregion

#region  数据相关函数 
        protected override void InitGrid(bool isLoadAType = true)
        {
            // The multi-column layout is built before base.InitGrid runs, and isLoadAType is
            // passed through to both calls.
            this.InitMutilColGrid(isLoadAType);
            base.InitGrid(isLoadAType);

        }
#endregion
        /// <summary>
        /// 当记录查询设置的项目后，被调用
        /// </summary>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The selected editor's Value is stored as is_DtypeId before the base handler runs.
            this.PageParams["is_DtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        internal void OnSelfRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            var row = e.RowData as IHashObject;
            // A null row or one with comment text is white; a row whose comment is missing or
            // empty gets the "DBE8EE" background.
            if (row == null) e.BackColor = "white";
            else e.BackColor = string.IsNullOrEmpty(row.GetValue<string>("comment", string.Empty)) ? "DBE8EE" : "white";
        }

        protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
        {
            base.SetReportTitle(action);
        }
        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            this.Form.Close();
        }
        internal void BtnRefreshClick(object sender, System.EventArgs e)
        {
            RefreshGridData();
        }

        public DepartmentMutilColBalanceAction(DepartmentMutilColBalanceForm form)
            : base(form)
        {
        }

        public DepartmentMutilColBalanceAction()
        {
        }
        protected override DepartmentMutilColBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<DepartmentMutilColBalanceForm>(@"FAManage/Report/AssReport/DepartmentReport/DepartmentMutilColBalance.gaml");
        }

    }
}
