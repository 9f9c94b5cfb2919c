/*
 * Bill sale query report pinned to voucher type 143. It has two paging sources, both built on
 * OperationReportProc.P_BS_BillSaleOfferQuery: one keeps a summary table and one is server-paged.
 * Web methods check function and detail rights and stop or restore orders through
 * P_XunJia_StopOrRestoreOrder.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.SaleManage.Report
{
	public class BillSaleQueryService : BaseReportService
	{
		public override void Initialize()
		{
			base.Initialize();
			// Users without the cost view right for function 2051 get "***" in place of the total.
			Context["total"] = CommonFunc.CheckViewCost(2051) ? "" : "***";
		}

		protected override void SetQueryParams()
		{
			base.SetQueryParams();
			// Set after the base setup, so VchType is 143 whatever the base placed there.
			queryParams["VchType"] = 143;
		}

		public override BaseReportPagerSource GetGridData(HashObject queryParams)
		{
			return new BillSaleQueryDataSource(AppUtils.ConnectionString, queryParams);
		}

		public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
		{
			return new BillSaleQueryDataSourceOther(AppUtils.ConnectionString, queryParams);
		}


        [WebMethod, NeedSyncProxy]
		public void CheckBillDetailLimit(int vchtype, int detailNo, string btnCaption)
		{
			string captionName = GlobalStaticParams.GetBillName(vchtype);
			// The bill's function right is checked first. The detail right is checked only when
			// detailNo is non-zero, so 0 skips that check.
			CommonFunc.CheckError(!CommonFunc.GetLimit(GlobalStaticParams.GetBillFunctionNo(vchtype)), string.Format("你没有{0}的权限，不能使用{1}功能。", captionName, btnCaption));
			if (detailNo != 0)
			{
				CommonFunc.CheckError(!CommonFunc.GetDetailLimit(GlobalStaticParams.GetBillFunctionNo(vchtype), detailNo), string.Format("你没有{0}的中止/恢复执行权限，不能使用{1}功能。", captionName, btnCaption));
			}
		}

		[WebMethod, NeedSyncProxy]
		public bool CheckVchtypeCanDelete(int vchtype)
		{
			CheckFunction c = new CheckFunction();
			// The result of CheckBillRelation, called with a fixed second argument of 5, is
			// returned as is.
			return c.CheckBillRelation(vchtype, 5);
		}

		[WebMethod, NeedSyncProxy]
		public IHashObject StopOrRestoreOrder(string xmlString, bool aMode)
		{
			IHashObject returnValue = new HashObject();
			using (DbHelper dbHelper = AppUtils.CreateDBHelper())
			{
				dbHelper.AddParameter("@XmlString", xmlString);
				dbHelper.AddParameter("@operatorId", CurrentUser.GetCurrentUserId());
				dbHelper.AddParameter("@aMode", aMode);
				dbHelper.AddParameter("@iVchType", 143);
				dbHelper.AddOutputParameter("@count", 0);
				// The procedure's output parameters, @count among them, come back in returnValue,
				// and its result table is added under "DataTable".
				DataTable dt = dbHelper.ExecuteProcedureAndOutputParameter("P_XunJia_StopOrRestoreOrder", out returnValue);
				returnValue["DataTable"] = dt;
			}
			return returnValue;
		}

		[WebMethod, NeedSyncProxy]
		public override bool GetLimit(int functionNo)
		{
			return CommonFunc.GetLimit(functionNo);
		}

		[WebMethod, NeedSyncProxy]
		public bool DetailFunction(int i)
		{
			// The ternary passes on the GetDetailLimit result for function 2051 unchanged.
			return CommonFunc.GetDetailLimit(2051, i) ? true : false;
		}
	}

	[Serializable]
	public class BillSaleQueryDataSource : BaseReportPagerSource
	{
		public BillSaleQueryDataSource(string value, HashObject queryParams)
			: base(value, queryParams)
		{
			this.queryParams = queryParams;
		}

		protected override DataTable DoQuery(DbHelper dbHelper)
		{
			DataTable[] dts = OperationReportProc.P_BS_BillSaleOfferQuery(dbHelper, queryParams);
			if (dts.Length > 1)
				this.doSumTable = dts[1];
			return dts[0];
		}

		public override void AddSummaryItems(SummaryItemCollection items)
		{
			IHashObject hs = this.GetSumData();
			// The three amount totals come from GetSumData and are added under the same names.
			items.Add("total", hs["total"]);
			items.Add("discounttotal", hs["discounttotal"]);
			items.Add("tax_total", hs["tax_total"]);
		}

	}

	[Serializable]
	public class BillSaleQueryDataSourceOther : BaseReportPagerSourceOther
	{
		public BillSaleQueryDataSourceOther(string value, HashObject queryParams)
			: base(value, queryParams)
		{
			this.queryParams = queryParams;
		}

		protected override DataTable DoExQuery(DbHelper dbHelper)
		{
			// Only the first table is used, and no summary table is kept here.
			DataTable[] dts = OperationReportProc.P_BS_BillSaleOfferQuery(dbHelper, queryParams);
			return dts[0];
		}

		public override void AddSummaryItems(SummaryItemCollection items)
		{
			// Items are added by name only, with no values, unlike the summary in
			// BillSaleQueryDataSource.
			items.Add("total");
			items.Add("discounttotal");
			items.Add("tax_total");
		}

	}
}
