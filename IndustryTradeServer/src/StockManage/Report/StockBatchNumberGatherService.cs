/*
 * Serves the inventory batch-number summary report. Initialize sets function number 1952 before
 * the base setup, and SetQueryParams forces Filter to 1 after the base has filled queryParams.
 * Both grid sources pass those parameters to OperationReportProc.P_Xiwa_BatchGoods. Footers always
 * carry the four amount totals and add the four quantity totals only when the quantity footer
 * setting is on. Each source also exposes an identical static ViewFilter that returns the rows of
 * a table that match a row-filter expression.
 */
using CommonServer.Report;
using Galbenia.Web.Script;
using System;
using System.Data;
using Common = ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 本类主要用于处理本系统存货批号汇总表
    /// </summary>
    public class StockBatchNumberGatherService : GatherReportParentService
    {
        public override void Initialize()
        {
            // Set before base.Initialize so the base setup sees 1952 as this report's function
            // number.
            this.functionno = 1952;
            base.Initialize();

            this.Context["Title"] = "存货批号汇总表";
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();

            // Written after the base call, so it replaces any Filter value the base may have put
            // in queryParams.
            this.queryParams["Filter"] = 1;
        }

        /// <summary>
        /// 取得表格数据,并赋值给DataSource
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockBatchNumberGatherDataSource(Common.AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 基于服务器分页,得到数据集
        /// </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockBatchNumberGatherDataSourceOther(Common.AppUtils.ConnectionString, queryParams);
        }  
    }

    /// <summary>
    /// 本类主要用于处理本系统存货批号汇总表的数据
    /// </summary> 
    [Serializable]//这个一定要加
    public class StockBatchNumberGatherDataSource : BaseReportPagerSource
    {
        public StockBatchNumberGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dt = OperationReportProc.P_Xiwa_BatchGoods(dbHelper, this.queryParams);

            // A second result table, when returned, supplies the footer values read in
            // AddSummaryItems.
            if (dt.Length > 1)
                this.doSumTable = dt[1]; // 汇总数据表有数据表示需要显示表格的合计行

            return dt[0];
        }

        #region IXWDataSource 成员
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();

            // The setting is read on each call. With it off the footer holds total00, totalttlsr,
            // totalttlfc and total. With it on, qty00, qtyttlsr, qtyttlfc and qty come first, for
            // eight items in all.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty00", sumData["qty00"]);
                items.Add("qtyttlsr", sumData["qtyttlsr"]);
                items.Add("qtyttlfc", sumData["qtyttlfc"]);
                items.Add("qty", sumData["qty"]);
            }

            items.Add("total00", sumData["total00"]);
            items.Add("totalttlsr", sumData["totalttlsr"]);
            items.Add("totalttlfc", sumData["totalttlfc"]);
            items.Add("total", sumData["total"]);
        }
        #endregion

        /// <summary>
        /// 明细视图过滤
        /// </summary>
        /// <param name="inParam">过滤条件</param>
        /// <returns>DataTable</returns>
        public static System.Data.DataTable ViewFilter(System.Data.DataTable dt, string inParam)
        {
            // Static helper that does not use the source's own query. It renames the given table
            // to "Gather", which changes the caller's table, then applies inParam as a DataView
            // RowFilter expression; for example "qty > 0" keeps rows whose qty is positive. A null
            // or empty filter keeps every row, and a malformed expression throws when RowFilter is
            // set.
            DataView dvGather = new DataView();
            dt.TableName = "Gather";
            dvGather.Table = dt;
            dvGather.AllowDelete = true;
            dvGather.AllowEdit = true;
            dvGather.AllowNew = true;
            dvGather.RowFilter = inParam;

            // ToTable copies the rows that pass the filter into a new DataTable, so the input
            // table keeps all its rows.
            return dvGather.ToTable();
        }
    }

    /// <summary>
    /// 本类主要用于处理本系统存货批号汇总表的数据(服务器分页)
    /// </summary> 
    [Serializable]//这个一定要加
    public class StockBatchNumberGatherDataSourceOther : BaseReportPagerSourceOther
    {
        public StockBatchNumberGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only dt[0] is used; a summary table, if returned, is dropped.
            DataTable[] dt = OperationReportProc.P_Xiwa_BatchGoods(dbHelper, this.queryParams);

            return dt[0];
        }

        #region IXWDataSource 成员
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Same quantity gate as the client-paged source, naming columns only.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty00");
                items.Add("qtyttlsr");
                items.Add("qtyttlfc");
                items.Add("qty");
            }

            items.Add("total00");
            items.Add("totalttlsr");
            items.Add("totalttlfc");
            items.Add("total");
        }
        #endregion

        /// <summary>
        /// 明细视图过滤
        /// </summary>
        /// <param name="inParam">过滤条件</param>
        /// <returns>DataTable</returns>
        public static System.Data.DataTable ViewFilter(System.Data.DataTable dt, string inParam)
        {
            // Same steps as StockBatchNumberGatherDataSource.ViewFilter, including renaming the
            // caller's table to "Gather"; the two copies return the same rows for the same input.
            DataView dvGather = new DataView();
            dt.TableName = "Gather";
            dvGather.Table = dt;
            dvGather.AllowDelete = true;
            dvGather.AllowEdit = true;
            dvGather.AllowNew = true;
            dvGather.RowFilter = inParam;

            return dvGather.ToTable();
        }
    }
}
