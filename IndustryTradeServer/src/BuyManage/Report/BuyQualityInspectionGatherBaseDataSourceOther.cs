/*
 * Server-pager variant of the quality-inspection gather source: it runs the same procedure but
 * returns only its first table. Its footer lists the same four quantity columns by name, without
 * values, and only when quantity footers are enabled.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    [Serializable]
    public class BuyQualityInspectionGatherBaseDataSourceOther : BaseReportPagerSourceOther
    {
        public BuyQualityInspectionGatherBaseDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] data = ServerCommonLibrary.Proc.OperationReportProc.P_JXC_BuyQualityInspectionGather(dbHelper, this.queryParams);
            // Any second table from the procedure is ignored here.
            return data[0];
        }

        /// <summary>
        /// Aggegate 
        /// </summary>
        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
            {
                // Items are added by column name alone; no summary values are supplied from this
                // class.
                items.Add("qty2");
                items.Add("InspectionQty");
                items.Add("QualifiedQty");
                items.Add("NoQualifiedQty");
            }
        }
    }
}
