/*
 * Serves the stock serial-number detail report. The service overrides Initialize and
 * SetQueryParams only to call the base, and creates either a plain or a server-paged data source,
 * both of which run OperationReportProc.P_XIWA_StockSerialNumDetail. The plain one returns the
 * first result table and keeps a second one as doSumTable; the paged one returns only the first
 * table.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report {
    /// <summary>
    /// 库存序列号明细(gridview-com)
    /// </summary>
    public class StockSerialNumDetailService : DetailReportParentService {

        public override void Initialize() {
            base.Initialize();
        }

        protected override void SetQueryParams() {
            base.SetQueryParams();
        }

        /// <summary>
        /// 获取报表数据
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams) {
            return new StockSerialNumDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
            return new StockSerialNumDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class StockSerialNumDetailDataSource : BaseReportPagerSource {

        /// <summary>
        /// The constructor only hands queryParams to the base constructor and assigns no field
        /// itself; DoQuery then reads the inherited queryParams field.
        /// </summary>
        public StockSerialNumDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
        }

        protected override DataTable DoQuery(DbHelper dbHelper) {
            DataTable[] dtTable = OperationReportProc.P_XIWA_StockSerialNumDetail(dbHelper, queryParams);
            if (dtTable.Length > 1)
                this.doSumTable = dtTable[1];
            return dtTable[0];
        }
    }

    [Serializable]
    public class StockSerialNumDetailDataSourceOther : BaseReportPagerSourceOther {

        public StockSerialNumDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams) {
        }

        protected override DataTable DoExQuery(DbHelper dbHelper) {
            // Any summary table beyond the first result goes unused in this paged variant, and no
            // footer columns are declared.
            DataTable[] dtTable = OperationReportProc.P_XIWA_StockSerialNumDetail(dbHelper, queryParams);
            return dtTable[0];
        }
    }
}
