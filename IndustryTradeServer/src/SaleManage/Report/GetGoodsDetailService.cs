/*
 * Provides a goods sales detail report with two data sources built from the same query parameters.
 * The service sets function number 1655 before base initialization. GetGridData returns a source
 * that also takes footer totals from a second result table, while GetGridDataByServerPager returns
 * one that only names the footer columns. Both sources run the same report procedure and use its
 * first table as the grid rows.
 */
using System.Data;
using ServerCommonLibrary.Proc;

using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.SaleManage.Report
{
    public class GetGoodsDetailService : DetailReportParentService
    {

        public override void Initialize()
        {
            // Assigned before base.Initialize, so the value is already set while the base setup
            // runs.
            functionno = 1655;
            base.Initialize();
            Context["FormCaption"] = "存货销售明细账";
            // Stored after base.Initialize, so Context gets queryParams as the base left it.
            Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GetGoodsDetailSource(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GetGoodsDetailSourceOther(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }

    }

    #region DataSource
    [System.Serializable]
    public class GetGoodsDetailSource : BaseReportPagerSource
    {
        public GetGoodsDetailSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {

            DataTable[] dt = OperationReportProc.P_Xiwa_Memo(dbHelper, queryParams);

            // A second result table, when there is one, becomes the sum table; with only one
            // table, doSumTable keeps whatever it held before.
            if (dt.Length > 1)
                doSumTable = dt[1];

            return dt[0];
        }

        /// <summary>
        /// 添加底部数据项
        /// </summary>
        /// <param name="items"></param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();
            // The quantity total is added only when the qty footer setting is on; the other six
            // totals are always added, read by column name from GetSumData.
            if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
                items.Add("qty", sumData["qty"]);/* 数量合计 */
            items.Add("total", sumData["total"]);/* 金额合计 */
            items.Add("taxtotal", sumData["taxtotal"]);/* 税额合计 */
            items.Add("tax_total", sumData["tax_total"]);/* 价税合计 */
            items.Add("freedom14", sumData["freedom14"]);/* 成本合计 */
            items.Add("freedom15", sumData["freedom15"]);/* 毛利合计 */
            items.Add("freedom16", sumData["freedom16"]);/* 毛利率合计 */
        }
    }

    [System.Serializable]
    public class GetGoodsDetailSourceOther : BaseReportPagerSourceOther
    {
        public GetGoodsDetailSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first table is used here; no sum table is taken from this call.
            DataTable[] dt = OperationReportProc.P_Xiwa_Memo(dbHelper, queryParams);
            return dt[0];
        }

        /// <summary>
        /// 添加底部数据项
        /// </summary>
        /// <param name="items"></param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Lists the same columns as the other source, but by name only, with no values
            // attached.
            if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
                items.Add("qty");/* 数量合计 */
            items.Add("total");/* 金额合计 */
            items.Add("taxtotal");/* 税额合计 */
            items.Add("tax_total");/* 价税合计 */
            items.Add("freedom14");/* 成本合计 */
            items.Add("freedom15");/* 毛利合计 */
            items.Add("freedom16");/* 毛利率合计 */
        }
    }


    #endregion


}
