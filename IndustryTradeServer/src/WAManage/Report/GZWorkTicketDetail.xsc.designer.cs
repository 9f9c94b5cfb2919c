using System;
using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WAManage.Report
{
	/// <summary>
	/// 计件工资工票清单
	/// </summary>
	public class GZWorkTicketDetailService : DetailReportParentService
	{
		public override void Initialize()
		{
            UseDoublePage = false;
			base.Initialize();
		}
        
		#region 创建明细账查询数据数据源
		/// <summary>
		/// 创建明细账查询数据数据源
		/// </summary>
		[WebMethod]
		public override BaseReportPagerSource GetGridData(HashObject queryParams)
		{
            return new GZWorkTicketDetailPageDataSource(AppUtils.ConnectionString, queryParams);
		}
		#endregion
		
	}
	/// <summary>
	/// 计件工资工票清单数据源
	/// </summary>
	[Serializable]
	public class GZWorkTicketDetailPageDataSource : BaseReportPagerSource
	{
		public GZWorkTicketDetailPageDataSource(string value, HashObject queryParams)
			: base(value, queryParams)
		{
		}

		#region 获取数据集
		/// <summary>
		/// 获取数据集
		/// </summary>
		protected override DataTable DoQuery(DbHelper dbHelper)
		{
            dbHelper.AddParameter("@gzTypeid", this.queryParams["GZTypeId"]);
            dbHelper.AddParameter("@etypeid", this.queryParams["ETypeId"]);
            dbHelper.AddParameter("@ptypeid", this.queryParams["PTypeId"]);
            dbHelper.AddParameter("@gxtypeid", this.queryParams["GXTypeId"]);
            dbHelper.AddParameter("@number1", this.queryParams["BillNumber1"]);
            dbHelper.AddParameter("@Number", this.queryParams["BillNumber2"]);
            dbHelper.AddParameter("@szDateBegin", this.queryParams["BeginDate"]);
            dbHelper.AddParameter("@szDateEnd", this.queryParams["EndDate"]);
            return dbHelper.ExecuteProcedure("P_GZ_QueryGZWorkTicketDetail");
		}
		#endregion
	}
}
