/*
 * Serves the piece-work wage query report. It loads its form from a gaml layout, restricts queries
 * to a department-and-period condition and opens the matching help topic. Grid loading and the
 * query dialog come from DetailReportParentAction.
 */
using System;
using Galbenia.Windows.Gaml;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using IndustryTradeServer.WAManage.Report.Proxy;

namespace IndustryTradeClient.WAManage.Report
{
    public class GZPieceWorkQueryAction : DetailReportParentAction<GZPieceWorkQueryForm, GZPieceWorkQueryServiceProxy>
    {
        #region 重载函数
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 获取查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The report is filtered by both department and period, unlike reports that use only a
            // period condition.
            return queryCondition.DepartmentPeriodReportQueryCondition();
        }
        #endregion

        #region 事件

        /// <summary>
        /// 帮助按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnHelpClick(object sender, EventArgs e)
        {
            // The help topic path is fixed, so renaming the help entry requires changing this
            // string.
            AppUtils.ExecHelp("工资管理/计件工资查询");
        }

        #endregion

        public GZPieceWorkQueryAction(GZPieceWorkQueryForm form)
            : base(form)
        {
        }

        public GZPieceWorkQueryAction()
        {
        }

        protected override GZPieceWorkQueryForm CreateForm()
        {
            return GamlReader.LoadForm<GZPieceWorkQueryForm>("WAManage/Report/GZPieceWorkQuery.gaml");
        }
    }
}
