/*
 * Supplies the check-goods list report to both pager bases. Each data source stores its query
 * parameters and returns the first table from P_Xiwa_CheckGoodsList; unlike the sales detail
 * source, neither keeps a sum table.
 */
using System;
using System.Web;
using System.Data;

using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Carpa;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    [Serializable]
    public class CheckGoodsListDataSource : BaseReportPagerSource
    {
        public CheckGoodsListDataSource(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            this.queryParams = queryParams;
        }


        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // queryParams is passed without the HashObject cast the sales detail source uses, and
            // any further result tables are dropped.
            System.Data.DataTable[] result = OperationReportProc.P_Xiwa_CheckGoodsList(dbHelper, queryParams);
            return result[0];
        }
    }

    [Serializable]
    public class CheckGoodsListDataSourceOther : BaseReportPagerSourceOther
    {
        public CheckGoodsListDataSourceOther(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            this.queryParams = queryParams;
        }


        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            System.Data.DataTable[] result = OperationReportProc.P_Xiwa_CheckGoodsList(dbHelper, queryParams);
            return result[0];
        }
    }

}
