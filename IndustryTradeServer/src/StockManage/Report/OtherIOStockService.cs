/*
 * Backs the other in/out stock summary report. The service sets cost masking in the page context
 * and forces the product-type parameter to the string 00000. It then returns one of two data
 * sources, both calling the same in/out stock procedure and using its first table as the grid. The
 * client-paged source also keeps an optional second table as totals and passes their values to the
 * footer, while the server-paged one only names footer columns. Quantity footers for in, out and
 * difference depend on the footer setting read at construction; the three amount totals are always
 * added.
 */
using System;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary;

using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    ///  其他收发存汇总表 数据服务
    /// </summary>
    public class OtherIOStockService : CommonServer.Report.GatherReportParentService {

        public override void Initialize() {
            base.Initialize();

            // ViewCost is an empty string when CheckViewCost(1964) returns true and *** otherwise,
            // which the page uses to mask cost figures.
            this.Context["ViewCost"] = CommonFunc.CheckViewCost(1964) ? "" : "***";
        }

        protected override void SetQueryParams() {
            base.SetQueryParams();
            // Set after base.SetQueryParams, so this value overrides whatever the base placed
            // under PTypeId.
            this.queryParams["PTypeId"] = "00000";
        }

        public override CommonServer.Report.BaseReportPagerSource GetGridData(HashObject queryParams) {
            return new OtherIOStockDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override CommonServer.Report.BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
            return new OtherIOStockDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }


    [Serializable]
    public class OtherIOStockDataSource : CommonServer.Report.BaseReportPagerSource {
        /// <summary>
        /// Read once in the constructor, so a later change to the footer setting affects only
        /// sources created afterwards.
        /// </summary>
        bool isShowQtyFooter = false;

        public OtherIOStockDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {

            isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override DataTable DoQuery(DbHelper dbHelper) {
            DataTable[] dts = OperationReportProc.P_Xiwa_InOutStockAll(dbHelper, (HashObject)queryParams);

            // A second table, when the procedure returns one, becomes the totals source that
            // GetSumData reads for the footer.
            if (dts.Length > 1) doSumTable = dts[1];

            return dts[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items) {
            var data = GetSumData();
            if (isShowQtyFooter) {
                items.Add("inqty", data["inqty"]);
                items.Add("outqty", data["outqty"]);
                items.Add("diffqty", data["diffqty"]);
            }
            // Amount totals are added whatever the quantity footer setting is.
            items.Add("intotal", data["intotal"]);
            items.Add("outtotal", data["outtotal"]);
            items.Add("difftotal", data["difftotal"]);
        }


    }

    /// <summary>
    /// 其他收发存汇总表查询数据源
    /// </summary>
    [Serializable]
    public class OtherIOStockDataSourceOther : CommonServer.Report.BaseReportPagerSourceOther {
        bool isShowQtyFooter = false;

        public OtherIOStockDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams) {

            isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override DataTable DoExQuery(DbHelper dbHelper) {
            DataTable[] dts = OperationReportProc.P_Xiwa_InOutStockAll(dbHelper, (HashObject)queryParams);
            return dts[0];
        }
        /// <summary>
        /// Registers footer columns by name only, in the same order and under the same setting rule
        /// as the client-paged source.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items) {
            if (isShowQtyFooter) {
                items.Add("inqty");
                items.Add("outqty");
                items.Add("diffqty");
            }

            items.Add("intotal");
            items.Add("outtotal");
            items.Add("difftotal");
        }
    }
}
