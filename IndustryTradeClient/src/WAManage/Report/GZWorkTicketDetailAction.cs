/*
 * Work-ticket pay detail report that relies on the base detail-report flow. It takes its query
 * condition from the shared builder, changes how the etypeid column caption is shown in the grid,
 * and opens a help topic from the help button.
 */
namespace IndustryTradeClient.WAManage.Report
{
    using System;
    using Galbenia.Windows.Gaml;
    using CommonClient.Common;
    using CommonClient.Report;
    using ClientCommonLibrary.Common;
    using Grasp.IndustryTrade.Controls;
    using IndustryTradeServer.WAManage.Report.Proxy;

    public class GZWorkTicketDetailAction : DetailReportParentAction<GZWorkTicketDetailForm, GZWorkTicketDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Clearing first means that, from here on, the mapping added on the next line is the
            // only caption replacement on this grid.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "操作工");       
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.WorkTicketDetailReportQueryCondition();
        }

        internal void BtnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("工资关系/工票工资明细表", false);
        }

        public GZWorkTicketDetailAction(GZWorkTicketDetailForm form)
            : base(form)
        {
        }

        public GZWorkTicketDetailAction()
        {
        }

        protected override GZWorkTicketDetailForm CreateForm()
        {
            return GamlReader.LoadForm<GZWorkTicketDetailForm>("WAManage/Report/GZWorkTicketDetail.gaml");
        }
    }
}
