/*
 * Project general ledger grouped by department. Initialize fixes the project mode, general account
 * type and query type before the base setup, then loads data. The query button reopens the
 * condition dialog and reloads with its parameters. The detail button opens the matching
 * department detail view, and refresh reloads with the current parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeDepartmentAccountAction
        : MtypeAccountParentAction<MtypeDepartmentAccountForm, MtypeDepartmentAccountServiceProxy>
    {
        public MtypeDepartmentAccountAction(MtypeDepartmentAccountForm form)
            : base(form)
        {
        }

        public MtypeDepartmentAccountAction()
        {
        }

        public override void Initialize()
        {
            // These three settings are made before base.Initialize so the base setup starts from
            // them.
            MtypeMode = MtypeBaiscType.BasicDepartment;
            QueryMode = AccountType.AtGeneral;
            PageParams["queryType"] = QueryType.QtMtype;
            base.Initialize();

            LoadData();
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title combines the query type and view type texts, each trimmed.
            action.CMReportName = string.Format("项目部门[{0}]总账--{1}", edtQueryType.Text.Trim(), edtViewType.Text.Trim());

        }

        internal void BtnQuery_Click(object sender, EventArgs e)
        {
            var queryCondtion = new MtypeDepartmentAccountQueryAction();
            queryCondtion.Form.PageParams["queryType"] = edtQueryType.Value;
            queryCondtion.Form.ShowModal();
            // On OK the dialog's parameters replace this page's, but queryType is put back from
            // this page's selector before the controls are refreshed and the data reloaded.
            queryCondtion.Form.Ok += (sender1, e1) =>
            {
                this.PageParams = queryCondtion.Form.PageParams.Clone();
                this.PageParams["queryType"] = edtQueryType.Value;
                RefreshControlsValue();
                LoadData();
            };
        }

        internal void BtnAccountDetail_Click(object sender, EventArgs e)
        {
            MtypeDepartmentDetailAction action = new MtypeDepartmentDetailAction();
            // The detail view gets a cloned parameter set plus the current query type, and the
            // view type's text as DisplayMode, then opens as an MDI child.
            action.Form.PageParams = this.PageParams.Clone();
            action.Form.PageParams["queryType"] = edtQueryType.Value;
            action.Form.PageParams["DisplayMode"] = edtViewType.Text;
            action.ExecuteMDI();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            LoadData();
        }

        protected override MtypeDepartmentAccountForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeDepartmentAccountForm>("FAManage/Report/AssReport/MtypeReport/MtypeDepartmentAccount.gaml");
        }
    }
}
