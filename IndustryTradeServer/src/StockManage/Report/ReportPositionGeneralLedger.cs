/*
 * Serves the position general ledger report, whose quantity columns come in pairs such as initqty
 * and initqtyother. The service sets a page flag and chooses between a client-paged and a
 * server-paged source. Both sources call P_XIWA_PositionGeneralLedger with the incoming
 * queryParams. The client-paged source reads summary values from the procedure's second result
 * table, while the server-paged source registers the same eight summary columns by name only.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.StockManage.Report
{
    public class ReportPositionGeneralLedgerService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Set after the base setup runs; every quantity column in the summaries below has an
            // other-quantity partner.
            Context["ShowQtyOther"] = true;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new PositionGeneralLedgerDataSource(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new PositionGeneralLedgerDataSourceOther(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class PositionGeneralLedgerDataSource : BaseReportPagerSource
    {
        public PositionGeneralLedgerDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_XIWA_PositionGeneralLedger(dbHelper, queryParams);
            // A second result table, when present, becomes the summary table. With a single table,
            // doSumTable is left untouched and only the rows from dts[0] are returned.
            if (dts.Length > 1)
                //汇总查询添加外币列
                this.doSumTable = dts[1];
            return dts[0];
        }
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // GetSumData supplies one record of totals, and each of the eight keys is copied into
            // the summary, with each quantity followed by its other-quantity partner.
            IHashObject ho = GetSumData();
            items.Add("initqty", ho["initqty"]);
            items.Add("initqtyother", ho["initqtyother"]);
            items.Add("inqty", ho["inqty"]);
            items.Add("inqtyother", ho["inqtyother"]);
            items.Add("outqty", ho["outqty"]);
            items.Add("outqtyother", ho["outqtyother"]);
            items.Add("finalqty", ho["finalqty"]);
            items.Add("finalqtyother", ho["finalqtyother"]);
        }
    }

    [Serializable]
    public class PositionGeneralLedgerDataSourceOther : BaseReportPagerSourceOther
    {
        public PositionGeneralLedgerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_XIWA_PositionGeneralLedger(dbHelper, queryParams);
            return dts[0];
        }
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only the names are registered here, with no values; this source's query keeps no
            // summary table of its own.
            items.Add("initqty");
            items.Add("initqtyother");
            items.Add("inqty");
            items.Add("inqtyother");
            items.Add("outqty");
            items.Add("outqtyother");
            items.Add("finalqty");
            items.Add("finalqtyother");
        }
    }
}
