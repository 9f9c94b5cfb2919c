/*
 * Supports the shelf-life management query report. Beyond BaseReportAction it supplies only the
 * KeepQualitySelect query condition, the help topic path and the GAML layout that CreateForm
 * loads.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 保质期管理查询
    /// </summary>
    public class KeepQualitySelectAction : BaseReportAction<KeepQualitySelectForm, KeepQualitySelectServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// The filter comes only from ReportQueryCondition.KeepQualitySelect, and no query
        /// parameters are consulted here.
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.KeepQualitySelect();
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("批号商品报表/保质期管理");
        }

        public KeepQualitySelectAction(KeepQualitySelectForm form)
            : base(form)
        {
        }
        public KeepQualitySelectAction()
            : base()
        {
        }

        protected override KeepQualitySelectForm CreateForm()
        {
            return GamlReader.LoadForm<KeepQualitySelectForm>("StockManage/Report/KeepQualitySelect.gaml");
        }
    }
}
