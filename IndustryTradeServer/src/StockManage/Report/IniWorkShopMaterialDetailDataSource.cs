/*
 * Supplies the initial workshop material detail report. DoQuery runs
 * OperationReportProc.P_XIWA_IniWorkShopMaterialDetail with the shared query parameters and
 * returns the first result table as grid rows. A second table, if one is returned, is stored as
 * the summary table. AddSummaryItems reads that summary through GetSumData and adds footer values
 * for total and three freedom columns, plus qty when the quantity footer is enabled.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    [Serializable]
    public class IniWorkShopMaterialDetailDataSource : BaseReportPagerSource
    {
        public IniWorkShopMaterialDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dtTemp = OperationReportProc.P_XIWA_IniWorkShopMaterialDetail(dbHelper, base.queryParams);
            // With only one result table, doSumTable is not assigned here.
            if (dtTemp.Length > 1)
                base.doSumTable = dtTemp[1];
            return dtTemp[0];
        }
 
        public override void AddSummaryItems(SummaryItemCollection items)
        {

            IHashObject sumData = base.GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumData["qty"]);
            }
            items.Add("total", sumData["total"]);
            items.Add("freedom14", sumData["freedom14"]);
            items.Add("freedom15", sumData["freedom15"]);
            items.Add("freedom16", sumData["freedom16"]);
           
        }
    }
}
