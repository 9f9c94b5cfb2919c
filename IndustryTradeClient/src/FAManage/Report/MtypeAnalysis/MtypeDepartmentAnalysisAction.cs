/*
 * Configures a shared project-analysis report base for a project-by-department layout and supplies
 * its grid data. Initialize sets a caption prefix before the base initialisation and, after it,
 * the row field, column field and condition form path. SetGridDataSource first fetches the
 * projects for the requested level and project id. It then requests the analysis rows
 * asynchronously and hands them, with the project list, to the base DealWithDataSource. Close and
 * refresh buttons only forward to the form and the base refresh.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Data=Carpa.Collections;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls.Primitives;
using IndustryTradeClient.FAManage.Common;
using Galbenia.Windows.Common;
using System.Collections.Generic;
using Carpa.Net;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    /// <summary>
    /// 按项目部门分析报表
    /// </summary>
    public class MtypeDepartmentAnalysisAction : MtypeAnalysisReportParent<MtypeDepartmentAnalysisForm,IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy.MtypeDepartmentAnalysisServiceProxy>
    {
        #region construct
        public MtypeDepartmentAnalysisAction(MtypeDepartmentAnalysisForm form) : base(form)
        {
        }
        public MtypeDepartmentAnalysisAction()
        {
        }
        #endregion
        #region 加载窗体的方法
        protected override MtypeDepartmentAnalysisForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<MtypeDepartmentAnalysisForm>("FAManage/Report/MtypeAnalysis/MtypeDepartmentAnalysis.gaml");
        }
        #endregion
        #region 初始化
        /// <summary>
        /// 初始化查询
        /// </summary>
        public override void Initialize()
        {
            // Set before base.Initialize runs; the field names and condition path are set after
            // it.
            this.CaptionPrefix = "项目";
            base.Initialize();
            // Grid rows are keyed by mtypeid and columns by dtypeid.
            this.RowFieldName = "mtypeid";
            this.ColumnFieldName = "dtypeid";
            // The prefix is prepended, giving "IndustryTrade/FAManage/Report/..." as the condition
            // form path.
            this.ConditionPluginName = string.Format("{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeDepartmentAnalysisCondition.gaml", "IndustryTrade");
        }
        #endregion
        #region 为表格设置数据源
        /// <summary>
        /// 为表格设置数据源
        /// </summary>
        protected override void SetGridDataSource()
        {
            //获取组织机构下的全部项目
            var mtypeDataList = this.Service.GetMtype(this.PageParams.GetValue<int>("RowLevel"), this.PageParams.GetValue<string>("MtypeId"));
            // With no projects for the level and id, the grid is left as it is and no analysis
            // data is requested.
            if (mtypeDataList.Count == 0)
            {
                return;
            }
            this.Service.GetMtypeAnalysisData(this.PageParams, delegate(System.Collections.IList result)
            {
                // Runs when the data arrives; the project list captured above is passed along with
                // the result rows.
                this.DealWithDataSource(result, mtypeDataList);
            });
        }
        #endregion
        #region 关闭按钮点击触发的事件
        /// <summary>
        /// 关闭按钮点击触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }
        #endregion
        #region 刷新
        /// <summary>
        /// 表格中刷新按钮被点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            this.RefreshGridData();
        }
        #endregion
    }
}
