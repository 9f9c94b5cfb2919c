/*
 * Runs the customer running-account report page on top of WaterAcountBaseAction. It loads the GAML
 * layout, renames the employee column caption in the grid and builds the query condition from the
 * page's "cMode" parameter.
 */
using System;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using IndustryTradeServer.ReportManage.Report.Proxy;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.ReportManage.Report
{
    /// <summary>
    /// 客户流水账
    /// </summary>
    public class BTypeWaterAcountAction : WaterAcountBaseAction<BTypeWaterAcountForm, BTypeWaterAcountServiceProxy>
    {
        public BTypeWaterAcountAction(BTypeWaterAcountForm form)
            : base(form)
        {
        }

        public BTypeWaterAcountAction()
        {
        }

        protected override BTypeWaterAcountForm CreateForm()
        {
            return GamlReader.LoadForm<BTypeWaterAcountForm>("ReportManage/Report/BTypeWaterAcount.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            // Clears earlier caption replacements, then shows the etypeid column under the handler
            // caption instead of the generic employee caption.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid","职员", "经办人");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(
            CommonClient.Common.ReportQueryCondition queryCondition)
        {
            
            // The mode comes from the page parameters, so the opener decides which running-account
            // condition is built.
            return queryCondition.WaterAccountCondition(PageParams.GetValue<string>("cMode"));
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/流水账", false);
        }

        /// <summary>
        /// Empty handler; loading does nothing beyond the base class.
        /// </summary>
        internal void OnFormLoaded(object sender, EventArgs e)
        {
        }
    }
}
