/*
 * Backs the shelf-life query report. The service sets the page title and returns one of two data
 * sources, both built from PageParams rather than the queryParams argument. Both sources call the
 * same report procedure and use its first table as the grid. The client-paged source also keeps a
 * second table, when present, as summary data so the qty footer carries a value. The server-paged
 * source registers the qty footer by name only. Either footer appears only when the shared footer
 * setting is on. Each source has a ViewFilter helper that copies the rows matching a row filter
 * into a new table.
 */
using System;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Proc;


namespace IndustryTradeServer.StockManage.Report
{
    public class KeepQualitySelectService : CommonServer.Report.BaseReportService {

        public override void Initialize() {
            base.Initialize();
            //page title
            Context["Title"] = "保质期查询";
        }

        public override CommonServer.Report.BaseReportPagerSource GetGridData(HashObject queryParams) {
            // PageParams is cast to HashObject and passed on; the queryParams argument is not
            // used.
            return new KeepQualitySelectDataSource(
                AppUtils.ConnectionString, (HashObject)PageParams);
        }

        public override CommonServer.Report.BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
            return new KeepQualitySelectDataSourceOther(
                AppUtils.ConnectionString, (HashObject)PageParams);
        }
    }


    /// <summary>
    /// 保质期查询报表数据源
    /// </summary>
    [Serializable]
    public class KeepQualitySelectDataSource : CommonServer.Report.BaseReportPagerSource {

        /// <summary>
        /// 构造方法
        /// </summary>
        public KeepQualitySelectDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            // Assigns the params to queryParams, which DoQuery later hands to the report
            // procedure.
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="dbHelper">数据库操作</param>
        /// <returns>返回数据表</returns>
        protected override DataTable DoQuery(DbHelper dbHelper) {
            // The procedure returns an array of tables: the first is the grid and a second, when
            // present, holds totals.
            var dts = OperationReportProc.P_XIWA_ProtectSearch(dbHelper, queryParams);

            // 获取Sumtable数据
            if (dts.Length > 1) doSumTable = dts[1];

            return dts[0];
        }

        /// <summary>
        /// 获取合计值
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items) {
            // Summary data is read before the footer check, so it is fetched even when the qty
            // footer stays hidden.
            var data = GetSumData();
            if (CommonFunc.IsShowQtyFooter()) {
                items.Add("qty", data["qty"]);
            }
        }

        public static DataTable ViewFilter(DataTable dt, string inParam) {
            var dv = new DataView();

            // Renaming sets TableName on the caller's own table, since dt is used directly and not
            // copied.
            dt.TableName = "Gather";
            dv.Table = dt;
            dv.AllowDelete = true;
            dv.AllowEdit = true;
            dv.AllowNew = true;
            // RowFilter takes DataColumn expression syntax and an empty filter keeps every row;
            // ToTable copies the matching rows into a new table and leaves dt's rows as they are.
            dv.RowFilter = inParam;

            return dv.ToTable();
        }
    }

    /// <summary>
    /// 保质期查询报表数据源
    /// </summary>
    [Serializable]
    public class KeepQualitySelectDataSourceOther : CommonServer.Report.BaseReportPagerSourceOther  {

        /// <summary>
        /// 构造方法
        /// </summary>
        public KeepQualitySelectDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="dbHelper">数据库操作</param>
        /// <returns>返回数据表</returns>
        protected override DataTable DoExQuery(DbHelper dbHelper) {
            var dts = OperationReportProc.P_XIWA_ProtectSearch(dbHelper, queryParams);
            // Only the first table is used; any totals table the procedure returns is ignored by
            // this server-paged source.
            return dts[0];
        }

        /// <summary>
        /// 获取合计值
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items) {
            if (CommonFunc.IsShowQtyFooter()) {
                // The qty column is registered by name without a value, unlike the client-paged
                // source, which passes the summed value.
                items.Add("qty");
            }
        }

        public static DataTable ViewFilter(DataTable dt, string inParam) {
            var dv = new DataView();

            dt.TableName = "Gather";
            dv.Table = dt;
            dv.AllowDelete = true;
            dv.AllowEdit = true;
            dv.AllowNew = true;
            dv.RowFilter = inParam;

            return dv.ToTable();
        }
    }
}
