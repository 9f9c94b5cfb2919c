/*
 * Drives a department account general ledger report page. It fills the department selector from
 * PageParams, builds the balance grid through the inherited general-balance layout for the chosen
 * mode, and reloads data through the inherited refresh. PageParams is the shared state: the query
 * dialog copies its values in, "is_Xtypeid" and "is_DtypeId" are set to the same value on each
 * selector pick and query, and the detail page receives a clone plus a balance detail list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    public class DepartmentAtypeBalanceAction : AssReportParenAction<DepartmentAtypeBalanceForm, DepartmentAtypeBalanceServiceProxy>
    {
        public override void Initialize()
        {
            // isXXKM and the zero-display columns are set before base.Initialize, so they are
            // already in place when the base start-up runs.
            InitialAccountMode(Form.ddeMode);
            isXXKM = true;
            AddDisplayZeroClumns();
            base.Initialize();
            (Form.edtDtype.SelectorPageParams as Dictionary<string, object>)["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.None };
            Form.edtDtype.Value = PageParams["is_Xtypeid"];
            // The department full name is looked up later on the dispatcher, not inline; the query
            // handler does the same lookup synchronously.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtDtype.Text = Service.GetBasicFullName(Form.edtDtype.Value.ToString(), "Department", "");
            });
        }

        #region 查询
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            var form = PageManager.ShowModal("{0}/FAManage/Report/AssReport/DepartmentReport/DepartmentAtypeBalanceQuery.gaml".FormatEx("IndustryTrade"));
            form.Ok += (sender1, e1) =>
                           {
                               // Query values overwrite PageParams, then the grid is rebuilt and
                               // the department id is mirrored into "is_DtypeId" before the
                               // reload.
                               form.PageParams.CopyTo(PageParams);
                               InitGrid();
                               Form.edtDtype.Value = PageParams["is_Xtypeid"];
                               Form.edtDtype.Text = Service.GetBasicFullName(Form.edtDtype.Value.ToString(), "Department", "");
                               PageParams["is_DtypeId"] = PageParams["is_Xtypeid"];
                               RefreshGridData();
                           };
        }
        #endregion

        #region 明细
        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            var action = new DepartmentAtypeDetailAction();
            // The detail page gets a clone of the parameters, the list from
            // GetBalanceDetailList(true) under "DetailList", and the current mode text.
            action.PageParams = PageParams.Clone();
            (action.PageParams as Dictionary<string, object>)["DetailList"] = GetBalanceDetailList(true);
            (action.PageParams as Dictionary<string, object>)["DisplayMode"] = Form.ddeMode.Text;
            action.ExecuteMDI();
        }
        #endregion

        protected override void InitGrid(bool isLoadAType = true)
        {
            // Columns come from the shared general-balance layout for the current mode, using the
            // given account-number and full-name captions; the base grid setup then runs with its
            // default argument.
            InitGeneralBalanceGrid(Form.ddeMode.Text, "科目编号", "科目全名");
            base.InitGrid();
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // This chained assignment writes the value of whichever selector raised the event into
            // both keys.
            PageParams["is_DtypeId"] = PageParams["is_Xtypeid"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The report title carries the current mode text after the fixed name.
            action.CMReportName = "部门科目总账--{0}".FormatEx(Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        #region 刷新
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        #endregion

        #region 构造函数
        public DepartmentAtypeBalanceAction(DepartmentAtypeBalanceForm form)
            : base(form)
        { }

        public DepartmentAtypeBalanceAction() { }

        #endregion

        protected override DepartmentAtypeBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<DepartmentAtypeBalanceForm>("FAManage/Report/AssReport/DepartmentReport/DepartmentAtypeBalance.gaml");
        }
    }
}
