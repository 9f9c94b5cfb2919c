/*
 * Supplies the sales gross-margin detail rows to the two report pager bases by calling
 * P_Xiwa_SaleMaoLIDetail with the stored query parameters. The first source also keeps a second
 * returned table as its sum table.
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

namespace IndustryTradeServer.SaleManage.Report
{
    [Serializable]
    public class SaleMaoLIDetailDataSource : BaseReportPagerSource
    {
        public SaleMaoLIDetailDataSource(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            this.queryParams = queryParams;
        }


        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            System.Data.DataTable[] result = OperationReportProc.P_Xiwa_SaleMaoLIDetail(dbHelper, (HashObject)queryParams);
            // The second result table, when present, becomes doSumTable; otherwise doSumTable is
            // left unchanged here.
            if (result.Length > 1)
                doSumTable = result[1];
            return result[0];
        }
    }

    [Serializable]
    public class SaleMaoLIDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public SaleMaoLIDetailDataSourceOther(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            this.queryParams = queryParams;
        }


        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Only the first table is returned, and any sum table is ignored in this source.
            System.Data.DataTable[] result = OperationReportProc.P_Xiwa_SaleMaoLIDetail(dbHelper, (HashObject)queryParams);
            return result[0];
        }
    }
}
