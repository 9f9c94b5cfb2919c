/*
 * Serves the purchase or sales order summary list. The cMode page parameter selects purchase ("I")
 * or sales (any other value), which decides the function number, the caption words and the
 * receive/ship labels. ChoiceType picks the summary dimension shown in the caption. Grid data
 * comes from one procedure through a client-paged source, which also fills footers from the
 * procedure's second table, or through a server-paged source that lists footer names only.
 */
using System;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using CommonServer;
using ServerCommonLibrary.Common;
using System.Web.UI;

namespace IndustryTradeServer.BuyManage.Report
{
    public class BuyVchOrderStatListService : BaseReportService
    {
        public override void Initialize()
        {
            string cMode = PageParams.GetValue<string>("cMode");
            string choiceType = "";
            // ChoiceType 0 means stock, 1 means supplier (purchase) or customer (sales), and any
            // other value means employee.
            switch (PageParams.GetValue<int>("ChoiceType"))
            {
                case 0:
                    choiceType = "存货";
                    break;
                case 1:
                    choiceType = cMode == "I" ? "供应商" : "客户";
                    break;
                default:
                    choiceType = "职员";
                    break;
            }
            string vchTypename = cMode == "I" ? "采购" : "销售";

            // functionno is assigned before base.Initialize(), the same order
            // StockBuyGatherService uses.
            functionno = cMode == "I" ? 1674 : 1682;
            base.Initialize();

            //主窗体标题
            Context["FormCaption"] = string.Format("{0}{1}订单汇总表列表", choiceType, vchTypename);

            //按单位分组统计时收发货前台显示
            Context["GroupByModeOne"] = cMode == "I" ? "收货" : "发货";
            Context["GroupByModeTwo"] = cMode == "I" ? "未收货" : "未发货";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new VchOrderStatListDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new VchOrderStatListDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

    }

    [Serializable]
    public class VchOrderStatListDataSource : BaseReportPagerSource
    {
        public VchOrderStatListDataSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dtResult = OperationReportProc.QueryVchOrderStatListBill(dbHelper, queryParams); 

            // The second result table, when present, becomes the sum table that GetSumData reads.
            if (dtResult.Length > 1) doSumTable = dtResult[1];
            
            return dtResult[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumResult = GetSumData();
            // The six totals are always added. The three quantity footers are added only when
            // IsShowQtyFooter allows.
            items.Add("total1", sumResult["total1"]);
            items.Add("total2", sumResult["total2"]);
            items.Add("total3", sumResult["total3"]);
            items.Add("total4", sumResult["total4"]);
            items.Add("total5", sumResult["total5"]);
            items.Add("total6", sumResult["total6"]);
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty1", sumResult["qty1"]);
                items.Add("qty2", sumResult["qty2"]);
                items.Add("qty3", sumResult["qty3"]);
            }
        }
    }

    [Serializable]
    public class VchOrderStatListDataSourceOther : BaseReportPagerSourceOther
    {
        public VchOrderStatListDataSourceOther(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dtResult = OperationReportProc.QueryVchOrderStatListBill(dbHelper, queryParams);  
           
            
            return dtResult[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // This source registers the same footer names without values.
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
