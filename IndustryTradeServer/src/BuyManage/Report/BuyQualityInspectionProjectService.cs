/*
 * Provides the purchase inspection process report in two paging forms. The service returns one
 * data source for client-side paging and one for server-side paging. Both call the same report
 * procedure with the query parameters. The client-paged source also keeps the procedure's second
 * result as its sum table and reads footer values from it. The server-paged source lists the
 * footer column names only. In both, the quantity footers appear only when
 * CommonFunc.IsShowQtyFooter allows.
 */
using System;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.BuyManage.Report
{
    //采购检验工序表
    public class BuyQualityInspectionProjectService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }


        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BuyQualityInspectionProjectDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BuyQualityInspectionProjectDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class BuyQualityInspectionProjectDataSource : BaseReportPagerSource
    {
        public BuyQualityInspectionProjectDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dtsResult = OperationReportProc.P_JXC_BuyQualityInspectionProject(dbHelper, queryParams);

            //分页服务设置统计计算DataTable
            if (dtsResult.Length > 1) doSumTable = dtsResult[1];

            return dtsResult[0];
        }

        //处理统计计算
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumResult = GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                // Footer values come from GetSumData, which is keyed by lowercase column names.
                items.Add("InspectionQty", sumResult["inspectionqty"]);
                items.Add("QualifiedQty", sumResult["qualifiedqty"]);
                items.Add("NoQualifiedQty", sumResult["noqualifiedqty"]);
            }
        }
    }

    [Serializable]
    public class BuyQualityInspectionProjectDataSourceOther : BaseReportPagerSourceOther
    {
        public BuyQualityInspectionProjectDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dtsResult = OperationReportProc.P_JXC_BuyQualityInspectionProject(dbHelper, queryParams);
            // Only the first result table is used here, and no sum table is kept.
            return dtsResult[0];
        }

        //处理统计计算
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                // Column names are registered without values, unlike the client-paged source.
                items.Add("InspectionQty");
                items.Add("QualifiedQty");
                items.Add("NoQualifiedQty");
            }
        }
    }
}
