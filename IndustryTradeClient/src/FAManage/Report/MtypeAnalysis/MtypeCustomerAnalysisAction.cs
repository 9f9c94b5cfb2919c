/*
 * Sets up a cross-tab report of mtype rows against customer columns, built on
 * MtypeAnalysisReportParent. Initialize assigns the caption prefix before base.Initialize runs,
 * and assigns the row field, column field and condition plugin path after it. SetGridDataSource
 * first fetches the row list synchronously, then requests the analysis data asynchronously, and
 * hands both lists to the base DealWithDataSource.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
	public class MtypeCustomerAnalysisAction : MtypeAnalysisReportParent<MtypeCustomerAnalysisForm, IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy.MtypeCustomerAnalysisServiceProxy>
    {
		public override void Initialize()
        {
            CaptionPrefix = "项目";
            base.Initialize();
            RowFieldName = "mtypeid";
            ColumnFieldName = "btypeid";
            // Resolves to
            // "IndustryTrade/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeCustomerAnalysisCondition.gaml".
            ConditionPluginName = string.Format("{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeCustomerAnalysisCondition.gaml", "IndustryTrade");

        }

        protected override void SetGridDataSource()
        {
            System.Collections.IList mtypeDataList = new HashObjectList();
            // The empty HashObjectList is replaced at once by the service result. The rows are
            // chosen by the RowLevel and MtypeId page parameters.
            mtypeDataList = Service.GetMtype(PageParams.GetValue<int>("RowLevel"), PageParams.GetValue<string>("MtypeId"));
            // With no rows, the analysis data is never requested and the grid keeps whatever it
            // held before.
            if (mtypeDataList.Count == 0)
                return;
            // The callback runs when the service replies. It captures mtypeDataList so the rows
            // and the analysis result are merged together.
            Service.GetMtypeAnalysisData(this.PageParams, delegate(System.Collections.IList result)
            {
                base.DealWithDataSource(result, mtypeDataList);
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


        #region 构造函数
        public MtypeCustomerAnalysisAction(MtypeCustomerAnalysisForm form)
            : base(form)
        {
        }

        public MtypeCustomerAnalysisAction()
        {
        }
        #endregion
        protected override MtypeCustomerAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeCustomerAnalysisForm>("FAManage/Report/MtypeAnalysis/MtypeCustomerAnalysis.gaml");
        }
    }
}
