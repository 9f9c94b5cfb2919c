/*
 * Employee-by-item variant of the analysis report. It loads its form layout and names mtypeid as
 * the row field, etypeid as the column field, and its own condition page. For data, it first
 * fetches the row items for the chosen RowLevel and MtypeId, then passes the returned analysis
 * records with them to DealWithDataSource.
 */
using System;
using System.Collections;
using Carpa.Common;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    public class MtypeEmployeeAnalysisAction : MtypeAnalysisReportParent<MtypeEmployeeAnalysisForm, IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy.MtypeEmployeeAnalysisServiceProxy>
    {
        public MtypeEmployeeAnalysisAction()
        {
        }

        public MtypeEmployeeAnalysisAction(MtypeEmployeeAnalysisForm form)
            : base(form)
        {
        }

        protected override MtypeEmployeeAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeEmployeeAnalysisForm>("FAManage/Report/MtypeAnalysis/MtypeEmployeeAnalysis.gaml");
        }

        public override void Initialize()
        {
            // Must precede base.Initialize, whose InitGrid reads CaptionPrefix.
            CaptionPrefix = "项目";
            base.Initialize();
            RowFieldName = "mtypeid";
            ColumnFieldName = "etypeid";
            ConditionPluginName = string.Format("{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeEmployeeAnalysisCondition.gaml", "IndustryTrade");
        }

        protected override void SetGridDataSource()
        {
            IList mtypeDataList = Service.GetMtype(this.PageParams.GetValue<int>("RowLevel"), this.PageParams.GetValue<string>("MtypeId"));
            // With no row items nothing is bound; a refresh or query has already cleared
            // DataSource.
            if (mtypeDataList.Count == 0)
                return;
            Service.GetMtypeAnalysisData(this.PageParams, delegate(IList result)
                {
                    DealWithDataSource(result, mtypeDataList);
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
