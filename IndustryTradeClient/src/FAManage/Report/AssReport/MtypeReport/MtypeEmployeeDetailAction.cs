/*
 * Opens the employee detail ledger of the project account report. It sets the base class's mode to
 * employees and its query mode to detail, then lets the base set up the form and loads the data.
 * The report title is built from the query-type and view-type texts, and the refresh button
 * reloads the data through the base.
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
    public class MtypeEmployeeDetailAction : MtypeAccountParentAction<MtypeEmployeeDetailForm, MtypeEmployeeAccountServiceProxy>
    {
        /// <summary>
        /// The mode fields must be set before base.Initialize, and data is loaded only after the
        /// base setup.
        /// </summary>
        public override void Initialize()
        {
            MtypeMode = MtypeBaiscType.BasicEmployee;
            QueryMode = AccountType.AtDetail;
            base.Initialize();
            LoadData();
        }

        /// <summary>
        /// Report name format: 项目职员[query type]明细账--view type, with both texts trimmed.
        /// </summary>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // For example, a query type of "A " and a view type of "B" give 项目职员[A]明细账--B.
            action.CMReportName = string.Format("项目职员[{0}]明细账--{1}", edtQueryType.Text.Trim(), edtViewType.Text.Trim());
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshData();
        }

        public MtypeEmployeeDetailAction(MtypeEmployeeDetailForm form)
            : base(form)
        {
        }
        public MtypeEmployeeDetailAction()
        {
        }

        protected override MtypeEmployeeDetailForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeEmployeeDetailForm>("FAManage/Report/AssReport/MtypeReport/MtypeEmployeeDetail.gaml");
        }
    }
}
