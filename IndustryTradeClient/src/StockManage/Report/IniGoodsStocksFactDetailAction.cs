/*
 * Client action for the opening inventory reconciliation report by bill. After base initialization
 * it relabels the etypeid caption, empties the red-column list and shows the condition text passed
 * in the query parameters. It declares which bill captions and base-info fields are shown by
 * default, takes its query condition from ReportQueryCondition, reloads through the pager on
 * demand, opens help, and loads its form from GAML.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonClient.Report;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 期初存货对帐表(按单据)
    /// </summary>
    public class IniGoodsStocksFactDetailAction : DetailReportParentAction<IniGoodsStocksFactDetailForm, IniGoodsStocksFactDetailServiceProxy>
    {

        public override void Initialize()
        {
            base.Initialize();
            // The replacement list is emptied before adding, so afterwards only the etypeid entry
            // remains, showing 经办人 in place of 职员.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            // After this, no columns are marked red in this report.
            needRedCol.Clear();
            // The label shows the labelStr text supplied with the query parameters by whoever
            // opened the report.
            this.Form.lblCondition.Text = queryParams.GetValue<string>("labelStr");            
        }

        protected override void InitDefaultShowCaptions()
        {
            // Bill columns shown by default, including batch number, expiry date and
            // secondary-unit quantity.
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("行摘要");
            defaultShowCaptions.Add("制单人");
            defaultShowCaptions.Add("数量");

            defaultShowCaptions.Add("批号");
            defaultShowCaptions.Add("到期日期");
            defaultShowCaptions.Add("副单位数量");
           
            // Base-info id fields shown by default; ftypeid and stypeid are listed apart from the
            // others.
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("etypeid");
            defaultShowBaseInfoFields.Add("ktypeid");
            defaultShowBaseInfoFields.Add("dtypeid");

            defaultShowBaseInfoFields.Add("ftypeid");
            defaultShowBaseInfoFields.Add("stypeid");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.IniGoodsStocksDetailCondition();
        }

        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Reloads the grid through its pager; no query parameters are changed here.
            this.Form.grid.Pager.Refresh();
        }

        /// <summary>
        /// 传参调帮助
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("期初/207期初实物库存结存单明细表", false);
        }

        public IniGoodsStocksFactDetailAction(IniGoodsStocksFactDetailForm form) : base(form) { }
        public IniGoodsStocksFactDetailAction() : base() { }

        protected override IniGoodsStocksFactDetailForm CreateForm()
        {
            return GamlReader.LoadForm<IniGoodsStocksFactDetailForm>("StockManage/Report/IniGoodsStocksFactDetail.gaml");
        }

    }
}
