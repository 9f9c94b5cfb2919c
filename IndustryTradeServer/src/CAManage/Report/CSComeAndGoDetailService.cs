/*
 * Supplies data for the business account detail ledger. The main grid comes from P_Xiwa_YsyfQuery,
 * and the grid for the selected row comes from P_Xiwa_YsyfQueryDetail. Each procedure has two
 * sources over the same query parameters. The BaseReportPagerSource ones keep an optional second
 * table as doSumTable; the server-paged Other ones return only the first table.
 */
using System;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.CAManage.Report
{
    /// <summary>
    /// 业务往来明细账-查询
    /// </summary>
    [Serializable]
    public class CSComeAndGoDetailDataSource : BaseReportPagerSource
    {
        public CSComeAndGoDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Index 0 holds the ledger rows. A second table, when returned, is kept in doSumTable
            // as the totals.
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_YsyfQuery(dbHelper, this.queryParams);
            //如果有汇总数据
            if (sumTableAndDataTable.Length > 1)
                doSumTable = sumTableAndDataTable[1];
            return sumTableAndDataTable[0];
        }
    }

    /// <summary>
    /// 业务往来明细报表数据逻辑(另一)
    /// </summary>
    [Serializable]
    public class CSComeAndGoDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public CSComeAndGoDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_YsyfQuery(dbHelper, this.queryParams);

            // Totals are not kept on this server-paged path, and any table after index 0 is
            // dropped.
            return sumTableAndDataTable[0];
        }
    }

    /// <summary>
    /// 业务往来明细账-选中行后的明细
    /// </summary>
    [Serializable]
    public class CSComeAndGoDetailGrid2DataSource : BaseReportPagerSource
    {
        public CSComeAndGoDetailGrid2DataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The selected row's detail follows the same layout: rows at index 0 and optional
            // totals at index 1.
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_YsyfQueryDetail(dbHelper, this.queryParams);
            //如果有汇总数据
            if (sumTableAndDataTable.Length > 1)
                doSumTable = sumTableAndDataTable[1];
            return sumTableAndDataTable[0];
        }
    }

    /// <summary>
    /// 业务往来明细报表数据逻辑(另一)
    /// </summary>
    [Serializable]
    public class CSComeAndGoDetailGrid2DataSourceOther : BaseReportPagerSourceOther
    {
        public CSComeAndGoDetailGrid2DataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_YsyfQueryDetail(dbHelper, this.queryParams);

            // Only the detail rows at index 0 are returned.
            return sumTableAndDataTable[0];
        }
    }
}
