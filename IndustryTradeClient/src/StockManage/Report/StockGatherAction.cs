/*
 * Drives the stock summary report and switches between two variants on the query parameter cMode:
 * "1" selects the amount variant, and any other value selects the quantity-only one. The overrides
 * plug into StockGatherBaseAction. They supply the form layout, the default visible captions and
 * the query condition, plus adjustments made before the query form is accepted and before a
 * refresh. Each of these repeats the same cMode test.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using IndustryTradeServer.StockManage.Report.Proxy;


namespace IndustryTradeClient.StockManage.Report
{
    public class StockGatherAction : StockGatherBaseAction<StockGatherForm, StockGatherServiceProxy>
    {
        public StockGatherAction(StockGatherForm form) : base(form)
        {
        }

        public StockGatherAction()
        {
        }

        protected override StockGatherForm CreateForm()
        {
            return GamlReader.LoadForm<StockGatherForm>("StockManage/Report/StockGather.gaml");
        }

        #region 自定义方法

        public override void Initialize()
        {
            base.Initialize();
            // Only the "1" variant can hide columns. When the CheckViewCost context value converts
            // to false, the listed totals get a field limit on the grid. Convert.ToBoolean turns a
            // null value into false, so a missing flag also hides them.
            if (queryParams.GetValue<string>("cMode") == "1")
            {
                if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
                {
                    var dynamicColumn = new DynamicColumn(Form.grid, false);
                    dynamicColumn.AddFieldLimit("initotal,BuyTotal,UnBuyTotal,ManuInTotal,ExcessiveTotal,OtherInTotal,AInTotal,SizeUpTotal,PriceChangeTotal,CompTotal,RelegateCompTotal,InTotal,SaleTotal,UnSaleTotal,ManuOutTotal,LooseTotal,OtherOutTotal,AOutTotal,RelegateTotal,UnRelegateTotal,StuffTotal,UnStuffTotal,RelegateStuffTotal,UnRelegateStuffTotal,OutTotal,Total");
                }
            }
        }

        internal void HClick(object sender, EventArgs e)
        {
            // The help topic follows the same cMode test as every other hook in this class.
            AppUtils.ExecHelp(queryParams.GetValue<string>("cMode") == "1" ? "业务查询/库存汇总表" : "业务查询/库存数量汇总表", false);
        }

        #endregion

        #region Form方法

        /// <summary>
        /// Dotted entries such as 本期入.合计数量 name a child caption under its parent band. ptypeid is
        /// kept visible as a base-info field.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("期初结存");
            defaultShowCaptions.Add("本期入");
            defaultShowCaptions.Add("本期出");
            defaultShowCaptions.Add("期末结存");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("本期入.合计数量");
            defaultShowCaptions.Add("本期入.合计金额");
            defaultShowCaptions.Add("本期出.合计数量");
            defaultShowCaptions.Add("本期出.合计金额");
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            if (queryParams.GetValue<string>("cMode") == "1")
                return queryCondition.StocksGatherCondition();
            else
                return queryCondition.StockGatherQtyCondition();
        }

        /// <summary>
        /// In the "1" variant, when the service reports that inventory accounting is off, KTypeId
        /// is overwritten with "00000" before the query runs.
        /// </summary>
        protected override void BeforeQueryFormOk()
        {
            if (queryParams.GetValue<string>("cMode") == "1")
            {
                if (!Service.GetInventoryAccounting())
                    queryParams["KTypeId"] = "00000";
            }
        }

        /// <summary>
        /// The quantity-only variant does no extra work before refresh.
        /// </summary>
        protected override void BeforeResfreshClick()
        {
            if (queryParams.GetValue<string>("cMode") == "1")
                DoBeforeResfreshClick();
        }

        #endregion
    }

}
