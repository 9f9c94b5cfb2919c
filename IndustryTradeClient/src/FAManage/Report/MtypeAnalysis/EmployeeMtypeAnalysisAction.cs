/*
 * Shows an analysis grid whose rows are employees (etypeid) and whose columns are mtypeid values,
 * with its query-condition plugin loaded from a gaml path. SetGridDataSource first fetches the
 * employee list for the RowLevel page parameter, then requests the analysis data asynchronously
 * and passes both lists to DealWithDataSource; the close and refresh buttons close the form or
 * call RefreshGridData.
 */
using System;
using System.Collections.Generic;
using IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy;
using System.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using Galbenia.Windows.Common;


namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    public class EmployeeMtypeAnalysisAction : MtypeAnalysisReportParent<EmployeeMtypeAnalysisForm,EmployeeMtypeAnalysisServiceProxy>
    {


        public override void Initialize()
        {
            // Set before base.Initialize, so the prefix is already in place while the base
            // initialization runs.
            CaptionPrefix = "职员";
            base.Initialize();

            RowFieldName = "etypeid";
            ColumnFieldName = "mtypeid";
            ConditionPluginName = string.Format("{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/EmployeeMtypeAnalysisCondition.gaml", "IndustryTrade");
        }

        protected override void SetGridDataSource()
        {
            HashObjectList list = new HashObjectList();
            IList employeeDataList = Service.GetEmployee(PageParams.GetValue<Int32>("RowLevel"));
            // With no employees at that level the analysis request is never sent, so the grid
            // keeps whatever it showed before.
            if (employeeDataList.Count == 0) return;

            Service.GetMtypeAnalysisData(PageParams, delegate(IList result)
            {
                DealWithDataSource(result, employeeDataList);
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

        public EmployeeMtypeAnalysisAction(EmployeeMtypeAnalysisForm form)
            : base(form)
        {
        }

        public EmployeeMtypeAnalysisAction()
        {
        }

        protected override EmployeeMtypeAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<EmployeeMtypeAnalysisForm>("FAManage/Report/MtypeAnalysis/EmployeeMtypeAnalysis.gaml");
        }
    }
}
