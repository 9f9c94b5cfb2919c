/*
 * Builds the grid rows for a sale-and-give gather report that is paged on the server. DoExQuery
 * runs the P_JXC_BtypeSaleGiveGather procedure wrapper with the stored query hash and returns its
 * first table. AddSummaryItems lists the columns that get footer totals. It adds the column names
 * only, with no precomputed values.
 */
using System;
using Galbenia.Web.Script;
using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.XiWa;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.SaleManage.Report
{
    [Serializable]
    public class BtypeSaleGiveGatherDataSourceOther : BaseReportPagerSourceOther
    {
        public BtypeSaleGiveGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
		{
            // Keeps the query hash on this instance so DoExQuery can pass the same object to the
            // procedure.
            this.queryParams = queryParams;
		}

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] vec = null;
            vec = OperationReportProc.P_JXC_BtypeSaleGiveGather(dbHelper, queryParams);
            // Only the first result table feeds the grid. Any further tables the procedure returns
            // are not read here.
            return vec[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {

            // The three quantity columns get footers only when this setting is on. The money and
            // profit columns are always added.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                items.Add("giveqty");
                items.Add("qtyother");
            }
            items.Add("total");
            items.Add("alltotal");
            items.Add("costtotal");
            items.Add("taxtotal");
            items.Add("givecosttotal");
            items.Add("profit");
            items.Add("allprofit");
            items.Add("givesaletotal");

        }
    }


}
