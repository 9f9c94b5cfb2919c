/*
 * Shows the vendor-by-material-type analysis report, with grid rows keyed on btypeid and columns
 * on mtypeid; the shared report behaviour comes from MtypeAnalysisReportParent. SetGridDataSource
 * first fetches the vendors for the requested row level. It then asks the service for the analysis
 * data and, in the callback, passes both lists to DealWithDataSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    public class VendorMtypeAnalysisAction : MtypeAnalysisReportParent<VendorMtypeAnalysisForm, VendorMtypeAnalysisServiceProxy>
    {
        public VendorMtypeAnalysisAction(VendorMtypeAnalysisForm form)
            : base(form)
        {
        }

        public VendorMtypeAnalysisAction()
        {
        }

        protected override VendorMtypeAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<VendorMtypeAnalysisForm>("FAManage/Report/MtypeAnalysis/VendorMtypeAnalysis.gaml");
        }

        public override void Initialize()
        {
            // This is set before base.Initialize, unlike the field names below, so the prefix is
            // already in place while the base initializes.
            CaptionPrefix = "供应商";
            base.Initialize();
            RowFieldName = "btypeid";
            ColumnFieldName = "mtypeid";
            ConditionPluginName = string.Format("{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/VendorMtypeAnalysisCondition.gaml", "IndustryTrade");
        }

        protected override void SetGridDataSource()
        {
            IList vendorDataList;
            vendorDataList = Service.GetVendor(PageParams.GetValue<int>("RowLevel"));
            // If no vendors exist at the requested level, the analysis query is skipped and the
            // grid's current data is left unchanged.
            if (vendorDataList.Count == 0)
                return;
            // The callback captures vendorDataList, so DealWithDataSource receives the vendor list
            // fetched above together with the result.
            Service.GetMtypeAnalysisData(this.PageParams, delegate(IList result)
            {
                DealWithDataSource(result, vendorDataList);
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

    }
}
