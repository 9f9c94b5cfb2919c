/*
 * Server-paged counterpart of the commission cost gather source. It calls the same
 * P_XIWA_DaiXiaoPtypeHZ wrapper with the stored query hash, uses only the first returned table,
 * and names the footer columns without supplying values.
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
    public class CommissionCostGatherDataSourceOther : BaseReportPagerSourceOther
    {
        public CommissionCostGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
		{
            this.queryParams = queryParams;
		}

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] vec = null;
            vec = OperationReportProc.P_XIWA_DaiXiaoPtypeHZ(dbHelper, queryParams);
            // Any second table from the procedure is ignored here. Unlike the client-paged source,
            // this one does not capture a totals table.
            return vec[0];
        }

        /// <summary>
        /// Items are added by column name only. The quantity columns depend on IsShowQtyFooter, and
        /// the four cost columns are always included.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qcsendqty");
                items.Add("sendqty");
                items.Add("backqty");
                items.Add("jsqty");
            }
            items.Add("qcsendcosttotal");
            items.Add("sendcosttotal");
            items.Add("backsendcosttotal");
            items.Add("jscosttotal");
        }
    }


}
