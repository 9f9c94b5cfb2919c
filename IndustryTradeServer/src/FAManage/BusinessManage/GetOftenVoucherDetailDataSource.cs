/*
 * Data source for the lines of one common voucher, marked DelayQuery. DoQuery runs
 * P_CW_OftenVoucherGetDetail for the id in the query parameters and keeps a second result table as
 * the summary table. AddSummaryItems reports debittotal and lendtotal from GetSumData.
 */
using System;
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    [Serializable, DelayQuery]
    public class GetOftenVoucherDetailDataSource : BaseReportPagerSource
    {
        public GetOftenVoucherDetailDataSource(string value, HashObject queryParams2)
            : base(value, queryParams2)
        {
            this.queryParams = queryParams2;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing id falls back to 0. GetOftenVoucherService writes id into the parameters
            // before building this source.
            dbHelper.AddParameter("@id", queryParams.GetValue<int>("id", 0));
            DataTable[] dts = dbHelper.ExecuteProcedureEx("P_CW_OftenVoucherGetDetail");
            if (dts.Length > 1) this.doSumTable = dts[1];
            return dts[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The sum data is read once, and its two totals are passed as fixed summary values.
            IHashObject tmp = this.GetSumData();
            items.Add("debittotal", tmp["debittotal"]);
            items.Add("lendtotal", tmp["lendtotal"]);
           
        }

    }
}
