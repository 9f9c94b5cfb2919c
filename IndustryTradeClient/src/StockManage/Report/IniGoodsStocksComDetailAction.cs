/*
 * Sets up the opening commission balance detail report. Initialize builds on the base setup by
 * adjusting grid captions, turning off red-text columns and showing the condition label. The base
 * class uses InitDefaultShowCaptions and GetQueryCondition to choose the default columns and the
 * query. The remaining handlers refresh the grid, open help, and load the form from its GAML
 * layout.
 */
using CommonClient.Report;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using System;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  期初结存单明细表Action
    /// <summary>
    public class IniGoodsStocksComDetailAction : DetailReportParentAction<IniGoodsStocksComDetailForm, IniGoodsStocksComDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Clearing first leaves the etypeid replacement added next as the only caption
            // replacement on this grid.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            // Clearing the list means no column of this report is shown in red.
            needRedCol.Clear();//不要求显示红字
            //--- 设定 labelstr
            Form.lblCondition.Text = queryParams.GetValue<string>("labelStr");
        }

        /// <summary>
        /// 初始化默认列
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            //先写出参里默认的
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("行摘要");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("结算单价");
            defaultShowCaptions.Add("结算金额");
            defaultShowCaptions.Add("批号");
            defaultShowCaptions.Add("到期日期");
            // Besides the captions above, six base-info columns are shown by default. They are
            // named by field id rather than by caption.
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("btypeid");       //往来单位
            defaultShowBaseInfoFields.Add("etypeid");
            defaultShowBaseInfoFields.Add("dtypeid");
            defaultShowBaseInfoFields.Add("ftypeid");   //计量单位
            defaultShowBaseInfoFields.Add("stypeid");
        }
        //默认列查询条件
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.IniGoodsStocksComDetailCondition();
        }
        //刷新
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Refresh goes through the pager, so the grid reloads with the query parameters
            // already set.
            Form.grid.Pager.Refresh();
        }
        #region 帮助
        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("期初/209期初委托结存单明细表");
        }
        #endregion

        public IniGoodsStocksComDetailAction(IniGoodsStocksComDetailForm form)
            : base(form)
        {
        }

        public IniGoodsStocksComDetailAction()
        {
        }

        protected override IniGoodsStocksComDetailForm CreateForm()
        {
            // The form and its controls, such as grid and lblCondition, are read from the GAML
            // file at this path.
            return GamlReader.LoadForm<IniGoodsStocksComDetailForm>("StockManage/Report/IniGoodsStocksComDetail.gaml");
        }
    }
}
