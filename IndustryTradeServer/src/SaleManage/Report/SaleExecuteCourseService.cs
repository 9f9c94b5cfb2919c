/*
 * Serves a sales order execution detail report under function number 1683, with two data sources
 * that run the same execution procedure and return its first result table. One of them also keeps
 * a second table as the sum table.
 */
using System.Data;
using ServerCommonLibrary.Proc;

using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.SaleManage.Report
{
	public class SaleExecuteCourseService : DetailReportParentService
	{
		public override void Initialize()
		{
			string flag= PageParams.GetValue<string>( "cMode" );
			// Set before base.Initialize, as in the other detail report services.
			functionno = 1683;
			base.Initialize();
			Context["ExecuteCourseCaption"] = "销售订单执行明细表";
		}

		public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
			// Both factories pass PageParams instead of the queryParams argument, so the report is
			// always filtered by the parameters the page was opened with.
			return new ExecuteCourseDataSource( ServerCommonLibrary.Common.AppUtils.ConnectionString, (HashObject)PageParams );
		}

		public override BaseReportPagerSourceOther GetGridDataByServerPager( HashObject queryParams )
		{
			return new ExecuteCourseDataSourceOther( ServerCommonLibrary.Common.AppUtils.ConnectionString, (HashObject)PageParams );
		}
	}

	#region DataSource

	[System.Serializable]
	public class ExecuteCourseDataSource : BaseReportPagerSource
	{
		public ExecuteCourseDataSource( string value, HashObject queryParams )
			: base( value, queryParams )
		{
			this.queryParams = queryParams;
		}

		/// <summary>
		/// 查询
		/// </summary>
		/// <returns></returns>
		protected override DataTable DoQuery( DbHelper dbHelper )
		{
			DataTable[] dt = OperationReportProc.QueryExecuteCourseSale( dbHelper,(HashObject)queryParams);

			// A second result table, when there is one, becomes the sum table; otherwise
			// doSumTable is left as it was.
			if( dt.Length > 1 )
				doSumTable = dt[1];

			return dt[0];
		}
	}

	[System.Serializable]
	public class ExecuteCourseDataSourceOther : BaseReportPagerSourceOther
	{
		public ExecuteCourseDataSourceOther( string value, HashObject queryParams )
			: base( value, queryParams )
		{
			this.queryParams = queryParams;
		}

		/// <summary>
		/// 查询
		/// </summary>
		/// <returns></returns>
		protected override DataTable DoExQuery( DbHelper dbHelper )
		{
			// Only the first table is returned, so this source never sets a sum table.
			DataTable[] dt = OperationReportProc.QueryExecuteCourseSale( dbHelper, (HashObject)queryParams );
			return dt[0];
		}
	}
	#endregion

}
