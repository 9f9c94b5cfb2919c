/*
 * Runs the warehouse stock detail ledger on the detail-report base. Initialization marks the in
 * and out quantity columns for red display. When the page is opened with IsPositionGL set, it
 * prefills goods, warehouse and position filters from page parameters, builds the query string
 * from them, stores it in queryParams and shows it. Cell rendering colours those columns red when
 * the value is not positive, and display text drops the minus sign from negative numbers.
 */
using CommonClient.Report;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using System;
using System.Windows.Controls;
using Carpa.Collections;
using IndustryTradeServer.StockManage.Report.Proxy;
using CommonClient.CommonBox;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  仓库库存明细账Action
    /// <summary>
    public class GoodsStocksDetailAction : DetailReportParentAction<GoodsStocksDetailForm, GoodsStocksDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Cleared before adding, so the list holds only these two columns whatever the base
            // put in it.
            needRedCol.Clear();
            needRedCol.Add("inqty");        //收入数量
            needRedCol.Add("outqty");       //发出数量
            // Only when opened with IsPositionGL true; otherwise no filters are preset here.
            if (PageParams.GetValue<bool>("IsPositionGL", false))
            {
                string ptypeid = PageParams.GetValue<string>("PTypeId");
                string ktypeid = PageParams.GetValue<string>("KTypeId");
                string positionid = PageParams.GetValue<string>("PositionId");

                // Each filter gets its id, a full name looked up in local base info by that id,
                // and the padded caption that labels it in the query text.
                SetLabelQuery(basicParams, BasicType.Ptype, ptypeid, LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", ptypeid), "存    货");
                SetLabelQuery(basicParams, BasicType.Stock, ktypeid, LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeid), "仓    库");
                SetLabelQuery(basicParams, BasicType.Position, positionid, LocalBaseInfo.GetBasicLocalValueByString("position", "psfullname", positionid), "货    位");
                // Built only after all three filters are set, since the string is derived from the
                // fields collected in basicParams.
                basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);

                // Stored in queryParams as well as shown on the page, so both hold the same
                // condition text.
                queryParams["QueryParamStr"] = basicParams.QueryParamStr;
                ShowQueryParamStr(basicParams.QueryParamStr);
            }
        }
        /// <summary>
        /// 初始化默认列
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            //先写出参里默认的
            defaultShowCaptions.Add("日期");
            // These captions and the ptypeid base-info field make up the default column set.
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("摘要");
            defaultShowCaptions.Add("收入数量");
            defaultShowCaptions.Add("发出数量");
            defaultShowCaptions.Add("结存数量");
            defaultShowBaseInfoFields.Add("ptypeid");
        }
        //默认列查询条件
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.GoodsStocksDetailCondition();
        }
        //刷新
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            Form.grid.Pager.Refresh();
        }
        internal override void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            string column = e.Column.DataField;
            // Only needRedCol columns are considered, and rows that are not HashObject are
            // skipped.
            if (!needRedCol.Contains(column)) return;
            HashObject hRow = e.RowData as HashObject;
            if (hRow == null) return;
            // Values above zero keep their colour; zero and negatives turn red, e.g. an outqty of
            // 0 or -3 is shown in red.
            if (hRow.GetValue<double>(column) > 0) return;
            e.TextColor = "red";
        }
        //参数小于0显示为正数
        internal override void DoGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            if (e.Text == "") return;
            HashObject hRow = e.RowData as HashObject;
            // Parses with a default of 0, so -12.5 is shown as 12.5, while unparsable text is left
            // unchanged because its default 0 is not below zero.
            if (AppUtils.ToDoubleDefault(e.Text, 0) < 0) e.Text = (-AppUtils.ToDoubleDefault(e.Text, 0)).ToString();
        }
        #region 帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("单据处理/仓库库存明细账");
        }
        #endregion

        public GoodsStocksDetailAction(GoodsStocksDetailForm form)
            : base(form)
        {
        }

        public GoodsStocksDetailAction()
        {
        }

        protected override GoodsStocksDetailForm CreateForm()
        {
            return GamlReader.LoadForm<GoodsStocksDetailForm>("StockManage/Report/GoodsStocksDetail.gaml");
        }
    }
}
