/*
 * Drives the batch-number stock detail report. Initialization marks the in and out quantity and
 * amount columns for red display, and hides the price and amount columns when the server context
 * denies cost viewing. Before the query form's OK, the warehouse filter is forced to "00000" when
 * the service reports no inventory accounting. After each data bind, the rows are walked in order.
 * For outgoing rows outside the bill types listed in CheckIsBuy, the out price is replaced with
 * the previous row's unit cost when that cost reproduces the row's out amount. A row double click
 * is routed to BtnViewBillClick.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonServer.Report.Proxy;
using IndustryTradeServer.StockManage.Report.Proxy;
using System.Collections;
using CommonClient.Report;
using CommonClient.Common;
namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 批号商品报表/[存货批号明细表]Action
    /// </summary>
    public class StockBatchNumberListAction : DetailReportParentAction<StockBatchNumberListForm, StockBatchNumberListServiceProxy>
    {
        #region 界面初始化
        /// <summary>
        /// 界面初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            needRedCol.Clear();
            needRedCol.Add("inqty");
            needRedCol.Add("intotal");
            needRedCol.Add("outqty");
            needRedCol.Add("outtotal");

            // When "CheckViewCost" is false, the in, out and balance price and amount fields are
            // restricted through a DynamicColumn on the grid.
            bool viewCostIn = Convert.ToBoolean((ServerContext)["CheckViewCost"]);
            if (!viewCostIn)
            {
                DynamicColumn dc = new DynamicColumn(this.grid, false);
                dc.AddFieldLimit("inprice,intotal,outprice,outtotal,price,total");
            }
        }
        //处理自动打印模板列头对不齐的问题
        protected override void InitDefaultShowCaptions()
        {
            // Captions are added in column order for the default print template; ftypeid and
            // stypeid go into the separate base-info field list.
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据摘要");
            defaultShowCaptions.Add("批号");
            defaultShowCaptions.Add("到期日期");
            defaultShowBaseInfoFields.Add("ftypeid");
            defaultShowBaseInfoFields.Add("stypeid");
            defaultShowCaptions.Add("自定义项3");
            defaultShowCaptions.Add("自定义项4");
            defaultShowCaptions.Add("收入");
            defaultShowCaptions.Add("发出");
            defaultShowCaptions.Add("结存");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单位成本");
            defaultShowCaptions.Add("金额");
        }
        #endregion

        #region 按钮事件
        protected override void BeforeQueryFormOk()
        {
            // Without inventory accounting, the warehouse filter is forced to "00000".
            if (!Service.GetInventoryAccounting())
                queryParams["KTypeId"] = "00000";
        }
        //刷新前的给一些参数赋值操作
        protected override void BeforeResfreshClick()
        {
            DoBeforeResfreshClick();
        }
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockBatchNumberListCondition();
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// 行双击事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            BtnViewBillClick(sender, e);
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("批号商品报表/存货批号明细表");
        }
        #endregion

        //一条一条批号批价更新
        internal override void DoOnAfterDataBind(object sender, EventArgs e)
        {
            base.DoOnAfterDataBind(sender, e);
            SetLianXuCostData();
        }

        /// <summary>
        /// 单据需要特殊处理：只更新出库，连续计算价格时，放在最后。
        /// </summary>
        private void SetLianXuCostData()
        {
            //这段代码假设已经按顺序排好了
            string cmodein = queryParams.GetValue<string>("cMode");
            // The whole pass is skipped in mode "4", and also when the product's cost mode is "4"
            // or "1".
            if (cmodein == "4") return;
            string check = Service.GetPtypeCostMode(queryParams.GetValue<string>("PTypeId"));
            if (check == "4" || check == "1") return;
            IList dataListin = grid.DataSource;
            // The loop starts at the second row, since each row is compared with the one before,
            // and stops before the last two rows. With 10 rows, i runs from 1 to 7; with fewer
            // than four rows, nothing is processed.
            for (int i = 1; i < dataListin.Count - 2; i++)
            {
                IHashObject data0 = (IHashObject)dataListin[i];
                IHashObject data1 = (IHashObject)dataListin[i - 1];

                int vchType = data0.GetValue<int>("vchtype");
                // Rows with no positive bill type, bill types listed in CheckIsBuy, and rows whose
                // redold is "T" are left unchanged.
                if (vchType <= 0) continue;
                if (CheckIsBuy(vchType)) continue;
                if (data0.GetValue<string>("redold") == "T") continue;
                //盘盈不处理
                if (vchType == 141 && data0.GetValue<string>("cashover") == "1") continue;
                // The previous row's unit cost is its price if that is non-zero, otherwise total
                // divided by qty, otherwise 0. For example, price 0, total 120 and qty 10 give 12.
                double prePrice = Func.ToPrice(data1["price"]);
                double prePrice1 = 0;
                if (prePrice != 0)
                    prePrice1 = prePrice;
                else
                {
                    if (data1.GetValue<double>("qty") != 0)
                        prePrice1 = Func.ToTotal(data1["total"]) / data1.GetValue<double>("qty");
                    else
                        prePrice1 = 0;
                }

                double currTotal = Func.ToTotal(data0["outtotal"]);
                double currQty = data0.GetValue<double>("outqty");
                double currPrice = Func.ToPrice(data0["outprice"]);
                // Rows with neither an out quantity nor an out amount are skipped.
                if (currTotal == 0 && currQty == 0) continue;
                if (prePrice1 == currPrice) continue;
                // The price is replaced only when out quantity times the previous cost matches the
                // out total within 0.001 after rounding. For example, outqty 5, a previous cost of
                // 12 and outtotal 60 set outprice to 12.
                if (Math.Abs(Func.StringToTotal(currQty * prePrice1) - Func.StringToTotal(currTotal)) > 0.001) continue;
                data0["outprice"] = prePrice1;
                grid.ModifyRowData(i, data0, true);
            }
        }

        /// <summary>
        /// Returns true only for the nine listed bill types, which the price pass above excludes.
        /// </summary>
        private bool CheckIsBuy(int vchtype)
        {
            switch (vchtype)
            {
                case 6:
                case 14:
                case 27:
                case 31:
                case 34:
                case 38:
                case 57:
                case 140:
                case 161:
                    return true;
                default:
                    return false;
            }
        }

        #region 构造函数
        /// <summary>
        /// 批号商品报表/[存货批号明细表]Action构造函数
        /// </summary>
        /// <param name="form">表单对象</param>
        public StockBatchNumberListAction(StockBatchNumberListForm form)
            : base(form)
        {
        }
        public StockBatchNumberListAction()
            : base()
        {
        }
        protected override StockBatchNumberListForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<StockBatchNumberListForm>("StockManage/Report/StockBatchNumberList.gaml");
        }
        #endregion
    }
}
