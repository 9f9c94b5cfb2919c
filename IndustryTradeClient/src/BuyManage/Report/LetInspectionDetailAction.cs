/*
 * Action of the supplier inspection detail report. It loads its form from
 * LetInspectionDetail.gaml, takes its query condition from
 * ReportQueryCondition.LetInspectionDetail, and opens the help topic. The query, refresh, filter,
 * locate, close and bill-view handlers that the form wires up are inherited from
 * DetailReportParentAction.
 */
using System;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 供应商送检明细表：按送检单（146）列出送检明细，查询条件见 ReportQueryCondition.LetInspectionDetail
    /// </summary>
    public class LetInspectionDetailAction : DetailReportParentAction<LetInspectionDetailForm, LetInspectionDetailServiceProxy>
    {
        public LetInspectionDetailAction(LetInspectionDetailForm form) : base(form)
        {
        }

        public LetInspectionDetailAction()
        {
        }

        protected override LetInspectionDetailForm CreateForm()
        {
            return GamlReader.LoadForm<LetInspectionDetailForm>("BuyManage/Report/LetInspectionDetail.gaml");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.LetInspectionDetail();
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/供应商送检明细表", false);
        }
    }
}
