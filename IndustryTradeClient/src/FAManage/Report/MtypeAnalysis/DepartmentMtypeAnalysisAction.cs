/*
 * Builds a department-by-material-type analysis report. Initialize sets the caption prefix before
 * base initialization. It then names the row key field, the column key field and the GAML path of
 * the condition plugin. SetGridDataSource first loads the department list for the requested row
 * level. Only when that list has entries does it ask the server, asynchronously, for the analysis
 * data, and it hands both sets to DealWithDataSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCommonLibrary.Common;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;

using IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    public class DepartmentMtypeAnalysisAction
           : MtypeAnalysisReportParent<DepartmentMtypeAnalysisForm, DepartmentMtypeAnalysisServiceProxy>
    {

        #region Public Method
        /// <summary>
        /// 界面控件的初始化
        /// </summary>
        public override void Initialize()
        {

            // The prefix is assigned before base.Initialize runs, so it is already set during base
            // initialization.
            CaptionPrefix = "部门";
            base.Initialize();

            // Grid rows are keyed on dtypeid and columns on mtypeid.
            RowFieldName = "dtypeid";

            ColumnFieldName = "mtypeid";

            // The format places IndustryTrade as the first segment of the plugin path.
            ConditionPluginName = string.Format("{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/DepartmentMtypeAnalysisCondition.gaml", "IndustryTrade");
        }

        /// <summary>非汇总设置时的数据源绑定。</summary>
        protected override void SetGridDataSource()
        {
            HashObjectList dataList = new HashObjectList();

            //Step1、获取右侧存储的部门数据链
            IList departmentDataList = Service.GetDepartment(PageParams.GetValue<int>("RowLevel"));

            // An empty department list leaves the grid as it is, and the analysis data is never
            // requested.
            if (departmentDataList.Count == 0) return;

            //Step2、获取中间部分需要显示的数据，处理得到显示数据源
            Service.GetMtypeAnalysisData(PageParams,
                result =>
                {
                    // The callback runs when the analysis data arrives. departmentDataList is
                    // captured from the enclosing call.
                    DealWithDataSource(result, departmentDataList);
                });
        }
        #endregion
        #region Internal Mehtod
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 刷新报表数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            // Reloads the report through the base class's RefreshGridData.
            RefreshGridData();
        }
        #endregion

        public DepartmentMtypeAnalysisAction(DepartmentMtypeAnalysisForm form)
            : base(form)
        {
        }

        public DepartmentMtypeAnalysisAction()
        {
        }

        protected override DepartmentMtypeAnalysisForm CreateForm()
        {
            return GamlReader.LoadForm<DepartmentMtypeAnalysisForm>("FAManage/Report/MtypeAnalysis/DepartmentMtypeAnalysis.gaml");
        }
    }
}
