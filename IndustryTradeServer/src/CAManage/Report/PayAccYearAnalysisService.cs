/*
 * Serves the payables yearly analysis. Initialize copies the labels title1 to title8 from the
 * query into the page context. Both data sources run p_XIWA_PayAccYearAnalysis, add the eight
 * title columns when the result lacks them, and mark those columns as numbers. The plain source
 * also keeps a second result set as its summary table.
 */
using System.Data;
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
namespace IndustryTradeServer.CAManage.Report
{
 	public class PayAccYearAnalysisService : GatherReportParentService
	{
		public override void Initialize()
		{ 
			base.Initialize();
			// i runs from 1 to 8, so exactly title1 through title8 are copied.
			for (int i = 1; i <9; i++)
			{	
				Context["title"+i] = queryParams.GetValue<string>("title"+i);
			}
		}

		public override BaseReportPagerSource GetGridData(HashObject queryParams)
		{
			return new PayAccYearAnalysisDataSource(AppUtils.ConnectionString, queryParams);
		}
		
		public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
		{
			return new PayAccYearAnalysisDataSourceOther(AppUtils.ConnectionString, queryParams);
		}
	}

	[System.Serializable]
	public class PayAccYearAnalysisDataSource : BaseReportPagerSource
	{
		public PayAccYearAnalysisDataSource(string value, HashObject queryParams)
			: base(value, queryParams)
		{
			this.queryParams = queryParams;
		}

		protected override DataTable DoQuery(DbHelper dbHelper)
		{
			DataTable[] views = OperationReportProc.p_XIWA_PayAccYearAnalysis(dbHelper, queryParams);
           
			if( views.Length > 1 )
				doSumTable = views[1];
			
            // Columns[5] is the sixth column, so the first result needs at least six columns. The
            // title columns are added only when that column's name has no lowercase t and there
            // are exactly two rows, e.g. a sixth column named total skips the block.
            if(views[0].Columns[5].ColumnName.IndexOf('t')<0 && views[0].Rows.Count == 2)
            {
             for(int k = 1; k <9; k++)
			 {
				 views[0].Columns.Add("title"+k);
			 }
			 for(int i = 0; i <views[0].Rows.Count; i++)
			 {
				 for(int k = 1;k <9; k++)
				 {
				   views[0].Rows[i]["title"+ k] = null;
				 }
			 }
            }
			// Applies number handling to all eight title columns, whether they came from the
			// procedure or were added above.
			return CommonFunc.SetDataTableNumberColumn(views[0],"title1,title2,title3,title4,title5,title6,title7,title8");
		}
	}

	[System.Serializable]
	public class PayAccYearAnalysisDataSourceOther : BaseReportPagerSourceOther
	{
		public PayAccYearAnalysisDataSourceOther(string value, HashObject queryParams)
			: base(value, queryParams)
		{
			this.queryParams = queryParams;
		}

		protected override DataTable DoExQuery(DbHelper dbHelper)
		{
			DataTable[] views = OperationReportProc.p_XIWA_PayAccYearAnalysis(dbHelper, queryParams);

			// Same column check as the plain source, but no summary table is kept.
			if(views[0].Columns[5].ColumnName.IndexOf('t')<0 && views[0].Rows.Count == 2)
            {
             for(int k = 1; k <9; k++)
			 {
				 views[0].Columns.Add("title"+k);
			 }
			 for(int i = 0; i <views[0].Rows.Count; i++)
			 {
				 for(int k = 1;k <9; k++)
				 {
				   views[0].Rows[i]["title"+ k] = null;
				 }
			 }
            }
			return CommonFunc.SetDataTableNumberColumn(views[0],"title1,title2,title3,title4,title5,title6,title7,title8");
		}
	}
}
