/*
 * Shows a project-customer detail ledger. Initialize fixes the basic type and query mode, runs the
 * shared setup and then loads data. The report title reflects the query and view selectors, and
 * refresh reloads the data.
 */
#region

using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using System;
using Grasp.IndustryTrade.Controls.CMControls;


#endregion

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 项目客户明细账
    /// </summary>
    public class MtypeCustomerDetailAction :
        MtypeAccountParentAction<MtypeCustomerDetailForm, MtypeCustomerAccountServiceProxy>
    {
        public override void Initialize()
        {
            // Both modes are assigned before base.Initialize so the shared setup runs with
            // customer as the basic type and detail as the query mode.
            MtypeMode = MtypeBaiscType.BasicCustomer;
            QueryMode = AccountType.AtDetail;
            base.Initialize();
            LoadData();
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // Both selector texts are trimmed, so "A " and "B" give "项目客户[A]明细账--B".
            action.CMReportName = string.Format("项目客户[{0}]明细账--{1}", edtQueryType.Text.Trim(), edtViewType.Text.Trim());
        }

        #region 按钮的点击方法

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshData();
        }

        #endregion 

        public MtypeCustomerDetailAction(MtypeCustomerDetailForm form) : base(form) { }


        public MtypeCustomerDetailAction() { }

        protected override MtypeCustomerDetailForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeCustomerDetailForm>("FAManage/Report/AssReport/MtypeReport/MtypeCustomerDetail.gaml");
        }
    }
}
