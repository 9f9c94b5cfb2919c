/*
 * Sets up a customer-by-project analysis report on top of the shared analysis base. It puts
 * customers (btypeid) on the rows and projects (mtypeid) on the columns, and points to a
 * customer-specific condition GAML. To fill the grid, it first fetches the customer list for the
 * requested row level. It then fetches the analysis data asynchronously and passes both sets to
 * DealWithDataSource to be combined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    public class CustomerMtypeAnalysisAction : MtypeAnalysisReportParent<CustomerMtypeAnalysisForm, CustomerMtypeAnalysisServiceProxy>
    {
        public override void Initialize()
        {
            // The caption prefix is set before base.Initialize, so it is already available while
            // the base setup runs.
            CaptionPrefix = "客户";
            base.Initialize();
            RowFieldName = "btypeid";
            ColumnFieldName = "mtypeid";
            // Formats to
            // "IndustryTrade/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/CustomerMtypeAnalysisCondition.gaml".
            ConditionPluginName = string.Format("{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/CustomerMtypeAnalysisCondition.gaml", "IndustryTrade");
        }

        protected override void SetGridDataSource()
        {
            // The customer list is read synchronously at the level given by the RowLevel page
            // parameter. If it is empty, no analysis request is made and the grid is not refilled.
            IList customerDataList = Service.GetCustomer(PageParams.GetValue<int>("RowLevel"));
            if (customerDataList.Count == 0)
                return;
            // The customer list is captured by the callback, which pairs it with the returned
            // analysis rows once the asynchronous call completes.
            Service.GetMtypeAnalysisData(PageParams, delegate(IList result)
            {
                DealWithDataSource(result, customerDataList);
            });
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }

        public CustomerMtypeAnalysisAction(CustomerMtypeAnalysisForm form)
            : base(form)
        {
        }
        public CustomerMtypeAnalysisAction()
        {
        }

        protected override CustomerMtypeAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<CustomerMtypeAnalysisForm>("FAManage/Report/MtypeAnalysis/CustomerMtypeAnalysis.gaml");
        }
    }
}
