/*
 * Builds a purchase or sales order summary report whose mode and captions come from the page
 * parameters. cMode "I" picks the purchase side, and any other value picks sales. Initialize turns
 * ChoiceType and cMode into a grouping name, a function number and the caption texts, and stores
 * them in queryParams and Context. Two data-source classes share one stored procedure. One returns
 * grid rows plus summary values taken from an optional second result table. The other, used for
 * server-side paging, only registers the names of its summary columns.
 */
using System;
using System.Web;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BuyManage.Report
{
    public class BuyVchOrderStatService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // ChoiceType picks the grouping: 0 is 存货, 1 is the trading partner, and any other
            // value falls to 职员.
            int ChoiceType = base.PageParams.GetValue<int>("ChoiceType");
            string cMode = base.PageParams.GetValue<string>("cMode");
            string ModeName;
            switch (ChoiceType)
            {
                case 0:
                    ModeName = "存货";
                    break;
                case 1:
                    // The partner depends on the side. For example, ChoiceType 1 with cMode "I"
                    // gives 供应商, and with any other cMode it gives 客户.
                    ModeName = (cMode == "I") ? "供应商" : "客户";
                    break;
                default:
                    ModeName = "职员";
                    break;
            }
            string OperateType = cMode == "I" ? "采购" : "销售";
            // functionno is assigned before the second base.Initialize call below, and the
            // queryParams entries are written only after that call.
            functionno = cMode == "I" ? 1674 : 1682;
            base.Initialize();
            queryParams["ModeName"] = ModeName;
            queryParams["OperateType"] = OperateType;
            // Example: ChoiceType 0 with cMode "I" gives the caption "存货采购订单汇总表".
            base.Context["FormCaption"] = ModeName + OperateType + "订单汇总表";
            queryParams["ChildFunNo"] = (cMode == "I") ? 1675 : 1683;
            base.Context["GroupByModeOne"] = (cMode == "I") ? "收货" : "发货";
            base.Context["GroupByModeTwo"] = (cMode == "I") ? "未收货" : "未发货"; 
            base.Context["queryParams"] = queryParams;
        }

        /// <summary>
        /// 获取当前的本期
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string GetCurrPeriodToEndDate()
        {
            return CommonFunc.CurrJxcPeriodToEndDate();
        }
        /// <summary>
        /// The source is built from the page's PageParams, not from the queryParams argument.
        /// </summary>
        public override CommonServer.Report.BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new VchOrderStatDataSource(AppUtils.ConnectionString, (HashObject)base.PageParams);
        }

        public override CommonServer.Report.BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new VchOrderStatDataSourceOther(AppUtils.ConnectionString, (HashObject)base.PageParams);
        }
    }

    /// <summary>
    /// This is the full grid source: rows from the first result table and summary values from the
    /// second.
    /// </summary>
    [Serializable]
    public class VchOrderStatDataSource : CommonServer.Report.BaseReportPagerSource
    {
        public VchOrderStatDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The procedure is expected to return at least one table. When a second table comes
            // back, it is kept as doSumTable for the summary row.
            DataTable[] dts = OperationReportProc.QueryVchOrderStatBill(dbHelper, (HashObject)queryParams);
            if (dts.Length > 1)
                this.doSumTable = dts[1];
            return dts[0];
        }
        /// <summary>
        /// This adds six money totals with their values. The three quantity totals are added only
        /// when CommonFunc.IsShowQtyFooter allows the quantity footer.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject hashParam = base.GetSumData();
            items.Add("total1", hashParam["total1"]);
            items.Add("total2", hashParam["total2"]);
            items.Add("total3", hashParam["total3"]);
            items.Add("total4", hashParam["total4"]);
            items.Add("total5", hashParam["total5"]);
            items.Add("total6", hashParam["total6"]);

            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty1", hashParam["qty1"]);
                items.Add("qty2", hashParam["qty2"]);
                items.Add("qty3", hashParam["qty3"]);
            }
        }
    }

    /// <summary>
    /// This is the server-paged source. It reads only the first result table and registers summary
    /// columns by name, without values.
    /// </summary>
    [Serializable]
    public class VchOrderStatDataSourceOther : CommonServer.Report.BaseReportPagerSourceOther
    {
        public VchOrderStatDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.QueryVchOrderStatBill(dbHelper, (HashObject)queryParams);
            return dts[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            items.Add("total1");
            items.Add("total2");
            items.Add("total3");
            items.Add("total4");
            items.Add("total5");
            items.Add("total6");

            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty1");
                items.Add("qty2");
                items.Add("qty3");
            }
        }
    }
}
