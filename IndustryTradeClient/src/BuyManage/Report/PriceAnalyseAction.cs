/*
 * Runs the price analysis report on the shared detail-report base. GetQueryCondition supplies an
 * empty Condition, so the report adds no filter of its own. A row double-click goes to the base
 * BtnViewBillClick handler, and the help button opens a fixed help topic.
 */
using System;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    public class PriceAnalyseAction : DetailReportParentAction<PriceAnalyseForm, PriceAnalyseServiceProxy>
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion
        #region 按钮

        internal void gridRowDoubleClick(object sender, EventArgs e)
        {
            BtnViewBillClick(sender, e);
        }

        protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // An empty Condition means this report adds no filtering beyond what the base action
            // applies.
            return new Condition();
        }

        //帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购汇总表");
        }
        #endregion


        public PriceAnalyseAction(PriceAnalyseForm form)
            : base(form)
        {
        }

        public PriceAnalyseAction()
        {
        }

        protected override PriceAnalyseForm CreateForm()
        {
            return GamlReader.LoadForm<PriceAnalyseForm>("BuyManage/Report/PriceAnalyse.gaml");
        }
    }
}
