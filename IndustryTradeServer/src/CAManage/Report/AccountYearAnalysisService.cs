/*
 * Backs the cumulative goods income and expense analysis report. Eight column captions, title1 to
 * title8, pass from the query into the page context, and both data sources run
 * OperationReportProc.P_Xiwa_AccountYearAnalysis. When the result lacks those columns, they are
 * added empty before the eight names go to CommonFunc.SetDataTableNumberColumn. Only the paged
 * source keeps the second result table as its summary.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;


namespace IndustryTradeServer.CAManage.Report
{
    /// <summary>
    ///  累计商品收支分析-服务端
    /// </summary>
    public class AccountYearAnalysisService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            // Copies the captions title1 through title8 one key at a time.
            for (int i = 1; i <= 8; i++)
            {
                Context["title" + i] = queryParams.GetValue<string>("title" + i);
            }
        }

        public override CommonServer.Report.BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new AccountYearAnalysisDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new AccountYearAnalysisDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class AccountYearAnalysisDataSource : BaseReportPagerSource
    {
        public AccountYearAnalysisDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dtResult = OperationReportProc.P_Xiwa_AccountYearAnalysis(dbHelper, this.queryParams);

            if (dtResult.Length > 1)
                doSumTable = dtResult[1];

            // The block runs only when the sixth column's name has no lowercase 't' and the table
            // has exactly two rows; reading Columns[5] needs at least six columns. A sixth column
            // named "total" would skip it.
            if (dtResult[0].Columns[5].ColumnName.IndexOf('t') < 0 && dtResult[0].Rows.Count == 2)
            {
                // Adds title1 to title8 as string columns, then sets each of those cells in every
                // row to null.
                for (int i = 1; i < 9; i++)
                {                        
                        dtResult[0].Columns.Add("title" + i);                     
                }

                for (int j = 0; j < dtResult[0].Rows.Count; j++)
                {                    
                        for (int k = 1; k < 9; k++)  
                            dtResult[0].Rows[j]["title" + k] = null;  
                }
            }
            return CommonFunc.SetDataTableNumberColumn(dtResult[0], "title1,title2,title3,title4,title5,title6,title7,title8");
        }
    }

    [Serializable]
    public class AccountYearAnalysisDataSourceOther : BaseReportPagerSourceOther
    {
        public AccountYearAnalysisDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dtResult = OperationReportProc.P_Xiwa_AccountYearAnalysis(dbHelper, this.queryParams);
            
            // Same check and column fill as the paged source, with no summary table kept.
            if (dtResult[0].Columns[5].ColumnName.IndexOf('t') < 0 && dtResult[0].Rows.Count == 2)
            {
                for (int i = 1; i < 9; i++)
                {                        
                        dtResult[0].Columns.Add("title" + i);
                      
                }
                for (int j = 0; j < dtResult[0].Rows.Count; j++)
                {                    
                        for (int k = 1; k < 9; k++)  
                            dtResult[0].Rows[j]["title" + k] = null;       
                }
            }
            return CommonFunc.SetDataTableNumberColumn(dtResult[0], "title1,title2,title3,title4,title5,title6,title7,title8");
        }
    }


}
