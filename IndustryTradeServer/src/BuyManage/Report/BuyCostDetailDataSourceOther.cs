/*
 * Supplies the purchase cost detail report as a server-paged data source. DoExQuery passes the
 * stored query parameters to P_Xiwa_JHCostDetail and returns the first table, and AddSummaryItems
 * names the columns that get totals.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购成本明细表
    /// </summary>
    [Serializable]
    public class BuyCostDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public BuyCostDetailDataSourceOther(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dt = OperationReportProc.P_Xiwa_JHCostDetail(dbHelper, queryParams);
            return dt[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The quantity total is added only when the system is set to show a quantity footer;
            // the amount columns are always totalled.
            if (CommonFunc.IsShowQtyFooter())
                items.Add("qty");
            items.Add("costtotal");
            items.Add("total1");
            items.Add("total2");
            items.Add("total3");
            items.Add("total4");
            items.Add("total");
        }
    }
}
