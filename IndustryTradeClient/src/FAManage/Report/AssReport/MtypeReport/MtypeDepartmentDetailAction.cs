/*
 * Sets up the project-department detail ledger report. Before the shared base setup runs, it fixes
 * the basic type to departments and the query mode to detail. It then loads data right away,
 * builds the report title from the two query text boxes, and reloads the data when the refresh
 * button is clicked.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeDepartmentDetailAction : MtypeAccountParentAction<MtypeDepartmentDetailForm, MtypeDepartmentAccountServiceProxy>
    {
        public override void Initialize()
        {
            // These two modes are assigned before base.Initialize, so they are already in place
            // while the base setup runs.
            MtypeMode = MtypeBaiscType.BasicDepartment;
            QueryMode = AccountType.AtDetail;
            base.Initialize();
            // Data is loaded only after base initialization has finished, so the first query runs
            // against a fully prepared form.
            LoadData();
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The base title is replaced. For example, a query type of " 部门A " and a view type of
            // "数量" give "项目部门[部门A]明细账--数量", because Trim strips the outer spaces.
            action.CMReportName = string.Format("项目部门[{0}]明细账--{1}", edtQueryType.Text.Trim(), edtViewType.Text.Trim());
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshData();
        }

        public MtypeDepartmentDetailAction(MtypeDepartmentDetailForm form)
            : base(form)
        {
        }
        public MtypeDepartmentDetailAction()
        {
        }

        protected override MtypeDepartmentDetailForm CreateForm()
        {
            // The form layout comes from the GAML file at this relative path.
            return GamlReader.LoadForm<MtypeDepartmentDetailForm>("FAManage/Report/AssReport/MtypeReport/MtypeDepartmentDetail.gaml");
        }
    }
}
