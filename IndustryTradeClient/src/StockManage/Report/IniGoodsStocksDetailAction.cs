/*
 * Drives the opening-stock balance detail report: the inherited report action calls Initialize,
 * the default-caption hook and GetQueryCondition, and this class supplies the report-specific
 * parts. Initialize runs base setup first and only then renames the etypeid caption, empties
 * needRedCol and shows the "labelStr" query parameter on the condition label. These steps override
 * what the base set. The refresh and help handlers act on the form that CreateForm loads from its
 * gaml layout.
 */
using IndustryTradeServer.StockManage.Report.Proxy;
using CommonClient.Report;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary;
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 详细报表【期初库存结存单明细表[205]】
    /// </summary>
    public class IniGoodsStocksDetailAction : DetailReportParentAction<IniGoodsStocksDetailForm, IniGoodsStocksDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Earlier caption replacements are cleared before one is added, so only one rename
            // applies: the etypeid base-info column shows "经办人" where it would say "职员".
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            // Emptied after base.Initialize, so whatever the base setup put in needRedCol is
            // dropped for this report.
            needRedCol.Clear();
            Form.lblCondition.Text = queryParams.GetValue<string>("labelStr");
        }

        /// <summary>
        /// Fills the caption list and base-info id fields that the report shows by default.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("行摘要");
            defaultShowCaptions.Add("制单人");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("批号");
            defaultShowCaptions.Add("到期日期");
            defaultShowCaptions.Add("副单位数量");

            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("etypeid");
            defaultShowBaseInfoFields.Add("ktypeid");
            defaultShowBaseInfoFields.Add("dtypeid");
            defaultShowBaseInfoFields.Add("ftypeid");
            defaultShowBaseInfoFields.Add("stypeid");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // The filter comes from the shared report condition through its method for this
            // report.
            return queryCondition.IniGoodsStocksDetailCondition();
        }

        internal void btnRefreshClick(object sender, System.EventArgs e)
        {
            // Re-queries the grid through its pager instead of rebuilding the form.
            this.Form.grid.Pager.Refresh();
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("期初/205期初库存结存单明细表", false);
        }

        public IniGoodsStocksDetailAction(IniGoodsStocksDetailForm form)
            : base(form)
        {
        }

        public IniGoodsStocksDetailAction()
        {
        }

        protected override IniGoodsStocksDetailForm CreateForm()
        {
            // The form's layout and controls come from this gaml file.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<IniGoodsStocksDetailForm>("StockManage/Report/IniGoodsStocksDetail.gaml");
        }
    }
}
