/*
 * Vendor cost analysis page for the material analysis report: rows are keyed by mtypeid and
 * columns by btypeid, and the query condition comes from its own gaml page. SetGridDataSource
 * first fetches the row list, and only when it is not empty does it ask the service for the
 * analysis data, handing both lists to DealWithDataSource in the callback. The close and refresh
 * buttons close the form or rerun RefreshGridData.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using IndustryTradeClient.FAManage.Report.MtypeAnalysis;
using IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    /// <summary>
    /// 物料分析表供应商成本分析报表
    /// </summary>
    public class MtypeVendorAnalysisAction : MtypeAnalysisReportParent<MtypeVendorAnalysisForm, MtypeVendorAnalysisServiceProxy>
    {
        public override void Initialize()
        {
            // CaptionPrefix is assigned before base.Initialize runs and the other settings after
            // it, so only the prefix is in place while the base initializes.
            CaptionPrefix = "项目";
            base.Initialize();
            RowFieldName = "mtypeid";
            ColumnFieldName = "btypeid";
            ConditionPluginName = string.Format("{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeVendorAnalysisCondition.gaml", AppName.IndustryTrade);
        }

        protected override void SetGridDataSource()
        {
            IHashObjectList dataSource = new HashObjectList();
            // RowLevel and MtypeId come from PageParams; when no rows come back, the method
            // returns before the analysis call, so the grid data is left as it was.
            var mtypeDataList = Service.GetMtype(PageParams.GetValue<int>("RowLevel"), PageParams.GetValue<string>("MtypeId"));
            if (mtypeDataList.Count == 0) return;
            Service.GetMtypeAnalysisData(PageParams, result => DealWithDataSource(result, mtypeDataList));

        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }

        public MtypeVendorAnalysisAction(MtypeVendorAnalysisForm form) : base(form)
        {
        }

        public MtypeVendorAnalysisAction()
        {
        }

        protected override MtypeVendorAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeVendorAnalysisForm>("FAManage/Report/MtypeAnalysis/MtypeVendorAnalysis.gaml");
        }
    }
}
