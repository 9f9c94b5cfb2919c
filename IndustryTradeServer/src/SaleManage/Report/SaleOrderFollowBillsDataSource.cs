/*
 * Paged report source that returns the first table of p_Jxc_SaleOrderByBills for the stored query
 * parameters, unchanged.
 */
using System;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Data;

namespace IndustryTradeServer.SaleManage.Report
{
    [Serializable]
    public class SaleOrderFollowBillsDataSource : BaseReportPagerSource
    {
        public SaleOrderFollowBillsDataSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] datas = null;
            datas = ServerCommonLibrary.Proc.OperationReportProc.p_Jxc_SaleOrderByBills(dbHelper, this.queryParams);
            // Any further result tables from the procedure are dropped.
            return datas[0];
        }
    }
}
