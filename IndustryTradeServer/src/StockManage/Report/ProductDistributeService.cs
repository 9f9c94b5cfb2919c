/*
 * Builds a report from P_Xiwa_GetOnePFenBU. Initialize sets function number 1057, runs the base
 * setup, then copies the Data entry of PageParams into Context. Both grid factories pass the
 * page's PageParams to the data sources instead of their queryParams argument, so the report
 * follows what the page was opened with. The footer carries qty and qtyother when the qty footer
 * is on, fzqty1 and fzqty2 when the assistant footer is also on, and total in every case.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    public class ProductDistributeService : DetailReportParentService
    {
        public override void Initialize()
        {
            functionno = 1057;
            base.Initialize();
            Context["Data"] = PageParams.GetValue<IHashObject>("Data");
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The cast throws InvalidCastException if PageParams is not a HashObject at run time.
            return new ProductDistributeDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ProductDistributeDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }
    }

    [Serializable]
    public class ProductDistributeDataSource : BaseReportPagerSource
    {
        public ProductDistributeDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] process = OperationReportProc.P_Xiwa_GetOnePFenBU(dbHelper, queryParams);
            // A second result table, if returned, is kept as doSumTable and supplies the footer
            // values below.
            if (process.Length > 1)
                doSumTable = process[1];
            return process[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject vL_SUM = GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", vL_SUM["qty"]);
                items.Add("qtyother", vL_SUM["qtyother"]);
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", vL_SUM["fzqty1"]);
                    items.Add("fzqty2", vL_SUM["fzqty2"]);
                }
            }
            // total is added regardless of either footer flag.
            items.Add("total", vL_SUM["total"]);
        }

    }

    [Serializable]
    public class ProductDistributeDataSourceOther : BaseReportPagerSourceOther
    {
        public ProductDistributeDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] process = OperationReportProc.P_Xiwa_GetOnePFenBU(dbHelper, queryParams);
            // Only the first result table is used, and any second table is ignored in this
            // variant.
            return process[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                items.Add("qtyother");
                if (CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }
            }
            // Same column set and flag rules as the client-paged source, but keys only.
            items.Add("total");
        }
    }
}
