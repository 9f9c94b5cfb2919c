/*
 * Serves the order summary list report for purchase or sales orders. Initialize reads cMode: "I"
 * selects purchase wording and every other value selects sales wording. It builds the caption from
 * ChoiceType and picks the function number before base initialization. Both returned sources,
 * client-paged and server-paged, run the same order statistics query and declare the same footer
 * columns, but only the client-paged one fills those columns with values from the returned totals
 * table.
 */
using System;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.XiWa;
using System.Data;
using Galbenia.Web.Script;
using System.Data.SqlClient;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Report
{
    public class VchOrderStatListService : BaseReportService
    {
        public override void Initialize()
        {
            string cMode = PageParams.GetValue<string>("cMode");
            string s1;
            // A ChoiceType of 0 gives 存货 and 1 gives 供应商 or 客户 depending on cMode. Any other
            // value, including unexpected ones, falls through to 职员.
            switch (PageParams.GetValue<int>("ChoiceType"))
            {
                case 0:
                    s1 = "存货";
                    break;
                case 1:
                    s1 = cMode == "I" ? "供应商" : "客户";
                    break;
                default:
                    s1 = "职员";
                    break;
            }
            string s2 = cMode == "I" ? "采购" : "销售";
            // Assigned before base.Initialize is called, so the value is already in place while
            // the base class initializes. 1674 goes with cMode "I" and 1682 with any other mode.
            functionno = cMode == "I" ? 1674 : 1682;
            base.Initialize();
            // For example, ChoiceType 1 with cMode "I" gives "供应商采购订单汇总表列表", and ChoiceType 5 with
            // cMode "S" gives "职员销售订单汇总表列表".
            Context["FormCaption"] = string.Format("{0}{1}订单汇总表列表", s1, s2);
            Context["GroupByModeOne"] = (cMode == "I" ? "收货" : "发货");
            Context["GroupByModeTwo"] = (cMode == "I" ? "未收货" : "未发货");
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new VchOrderStatListDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(Galbenia.Web.Script.HashObject queryParams)
        {
            return new VchOrderStatListDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable()]
    public class VchOrderStatListDataSource : BaseReportPagerSource
    {
        public VchOrderStatListDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.QueryVchOrderStatListBill(dbHelper, queryParams);
            // Same two-table convention as the other reports: the first table holds the grid rows,
            // and an optional second table is kept as doSumTable.
            if (result.Length > 1)
                doSumTable = result[1];
            return result[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The six amount totals are always added, with their values taken from GetSumData. The
            // three quantity totals are added only when IsShowQtyFooter returns true, and that
            // check runs again on each call.
            IHashObject hash = GetSumData();
            items.Add("total1", hash["total1"]);
            items.Add("total2", hash["total2"]);
            items.Add("total3", hash["total3"]);
            items.Add("total4", hash["total4"]);
            items.Add("total5", hash["total5"]);
            items.Add("total6", hash["total6"]);
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty1", hash["qty1"]);
                items.Add("qty2", hash["qty2"]);
                items.Add("qty3", hash["qty3"]);
            }
        }
    }

    [Serializable()]
    public class VchOrderStatListDataSourceOther : BaseReportPagerSourceOther
    {
        public VchOrderStatListDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.QueryVchOrderStatListBill(dbHelper, queryParams);
            return result[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only column names are declared here, with no values. This differs from the
            // client-paged source, which reads each value from GetSumData.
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
