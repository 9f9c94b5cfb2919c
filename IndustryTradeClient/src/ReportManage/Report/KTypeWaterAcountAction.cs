/*
 * Runs the report screen behind KTypeWaterAcountForm, adding a few pieces to the behavior it
 * inherits from WaterAcountBaseAction. It loads the form from a gaml layout and, after the base
 * initialization, sets the grid's caption replacement for the etypeid column. It builds the query
 * condition from the cMode page parameter, and its help handler opens a fixed help topic.
 */
using System;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using IndustryTradeServer.ReportManage.Report.Proxy;
using IndustryTradeServer.ReportManage.Report;

namespace IndustryTradeClient.ReportManage.Report
{
    public class KTypeWaterAcountAction : WaterAcountBaseAction<KTypeWaterAcountForm, KTypeWaterAcountServiceProxy>
    {
        #region Initialize
        public override void Initialize()
        {
            base.Initialize();

            // This runs after base.Initialize, so it drops any caption replacements set there and
            // leaves only the etypeid mapping below.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
        }
        #endregion

        #region GetQueryCondition
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The mode is read from the page parameters, so the condition follows whichever mode
            // the page was opened with.
            return queryCondition.WaterAccountCondition(PageParams.GetValue<string>("cMode"));
        }
        #endregion
        #region HOnClick
        internal void HOnClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/流水账", false);
        }
        #endregion

        #region OnFormLoaded
        internal void OnFormLoaded(object sender, EventArgs e)
        {
        }
        #endregion

        #region 构造函数
        public KTypeWaterAcountAction(KTypeWaterAcountForm form) : base(form) { }
        public KTypeWaterAcountAction() : base() { }
        #endregion

        #region CreateForm
        protected override KTypeWaterAcountForm CreateForm()
        {
            return GamlReader.LoadForm<KTypeWaterAcountForm>("ReportManage/Report/KTypeWaterAcount.gaml");
        }
        #endregion
    }
}
