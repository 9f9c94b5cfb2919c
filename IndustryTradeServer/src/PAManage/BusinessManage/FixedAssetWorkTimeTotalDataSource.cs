/*
 * Runs P_XIWA_FixedAssetWorkTimeTotal for the period range in SelectIndex and SelectIndex1. It
 * returns the first result table as the grid rows and keeps a second table, when present, as the
 * summary.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;

namespace IndustryTradeServer.PAManage.BusinessManage {
	[Serializable()]
	public class FixedAssetWorkTimeTotalDataSource : BaseReportPagerSource {
		public FixedAssetWorkTimeTotalDataSource(string value, HashObject queryParams)
			: base(value, queryParams) {
			this.queryParams = queryParams;
		}

		protected override DataTable DoQuery(DbHelper db) {
			string typeBase;
			int lMode;
			// A positive LMode sends type "A" with that mode. Zero or a negative value sends an
			// empty type with mode 0.
			if (queryParams.GetValue<int>("LMode") > 0) {
				typeBase = "A";
				lMode = queryParams.GetValue<int>("LMode");
			} else {
				typeBase = "";
				lMode = 0;
			}
			db.AddParameter("@bPeriod", queryParams.GetValue<int>("SelectIndex"));
			db.AddParameter("@ePeriod", queryParams.GetValue<int>("SelectIndex1"));
			db.AddParameter("@type", typeBase);
			db.AddParameter("@lMode", lMode);
			DataTable[] dtArray = db.ExecuteProcedureEx("P_XIWA_FixedAssetWorkTimeTotal");
			if (dtArray.Length > 1)
				doSumTable = dtArray[1];

			return dtArray[0];
		}
	}
}
