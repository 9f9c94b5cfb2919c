/*
 * Supplies rows for a commission cost gather report that is paged by the base class rather than by
 * the server. DoQuery calls P_XIWA_DaiXiaoPtypeHZ, returns the first table as the grid rows, and
 * keeps a second table, if there is one, as doSumTable. AddSummaryItems adds footer items whose
 * values come from GetSumData rather than from column names alone.
 */
using System;
using Galbenia.Web.Script; 
using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.XiWa;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.SaleManage.Report.Commission
{
    [Serializable]
    public class CommissionCostGatherDataSource  : BaseReportPagerSource
    {
        public CommissionCostGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams) 
		{
            this.queryParams = queryParams;
		}

        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] vec =  OperationReportProc.P_XIWA_DaiXiaoPtypeHZ(dbHelper, queryParams);
            // A second table is stored only when the procedure returns one. With a single table,
            // doSumTable keeps whatever value it already had.
            if (vec.Length > 1) doSumTable = vec[1];
            return vec[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();
            // If the sum data is null or has no entries, no summary items are added at all. This
            // includes the cost columns, not just the quantities.
            if (sumData != null && sumData.Count > 0)
            {
                // The four quantity footers appear only when this setting is on. Their values are
                // read by the same key names from the sum data.
                if (CommonFunc.IsShowQtyFooter())
                {
                    items.Add("qcsendqty", sumData["qcsendqty"]);
                    items.Add("sendqty", sumData["sendqty"]);
                    items.Add("backqty", sumData["backqty"]);
                    items.Add("jsqty", sumData["jsqty"]);
                }
                items.Add("qcsendcosttotal", sumData["qcsendcosttotal"]);
                items.Add("sendcosttotal", sumData["sendcosttotal"]);
                items.Add("backsendcosttotal", sumData["backsendcosttotal"]);
                items.Add("jscosttotal", sumData["jscosttotal"]);
            }
        }
    }


}
