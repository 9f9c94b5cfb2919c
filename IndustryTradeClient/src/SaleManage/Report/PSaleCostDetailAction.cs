/*
 * Report action for the per-bill sales gross-profit screen. It joins PSaleCostDetailForm to
 * PSaleCostDetailServiceProxy through BaseReportAction, loads the form from a gaml file, and opens
 * a help topic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using CommonClient;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using IndustryTradeServer.SaleManage.Report;
using IndustryTradeServer.SaleManage.Report.Proxy;
using CommonClient.Report;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.SaleManage.Report
{
    public class PSaleCostDetailAction : BaseReportAction<PSaleCostDetailForm, PSaleCostDetailServiceProxy>
    {
        public override void Initialize()
        {
            // Adds nothing beyond the base initialization.
            base.Initialize();
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Returns null: this report supplies no filter-field list.
            return null;
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic at the given path under 业务查询 (business queries), passing false
            // as the second argument.
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/销售按单毛利表", false);
        }


        public PSaleCostDetailAction(PSaleCostDetailForm form) : base(form)
        { }
        public PSaleCostDetailAction() { }

        protected override PSaleCostDetailForm CreateForm()
        {
            // The form layout is read from this relative gaml path every time a form is created.
            return GamlReader.LoadForm<PSaleCostDetailForm>("SaleManage/Report/PSaleCostDetail.gaml");
        }
    }
}
