/*
 * Provides two data sources for the stock batch-number quantity summary, both calling
 * P_Xiwa_BatchGoodsQty with the same query parameters. StockBatchNumberQuntityGatherDataSource
 * keeps the procedure's second table for footer values.
 * StockBatchNumberQuntityGatherDataSourceOther uses only the first table and registers footer
 * columns by name. Each class also offers a static ViewFilter that narrows a table with a DataView
 * row filter.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using System;
    using Galbenia.Web.Script;
    using Galbenia.XiWa.Script;
    using CommonServer.Report;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;

    [Serializable]
    public class StockBatchNumberQuntityGatherDataSource : BaseReportPagerSource
    {
        public StockBatchNumberQuntityGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            System.Data.DataTable[] t = OperationReportProc.P_Xiwa_BatchGoodsQty(dbHelper, queryParams);
            // doSumTable is set only when a second result table exists.
            if (t.Length > 1) this.doSumTable = t[1];
            return t[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The four quantity totals are shown only when the quantity footer setting is on;
            // otherwise the footer gets no items.
            if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
            {
                IHashObject sumData = this.GetSumData();
                items.Add("qty00", sumData["qty00"]);
                items.Add("qtyttlsr", sumData["qtyttlsr"]);
                items.Add("qtyttlfc", sumData["qtyttlfc"]);
                items.Add("qty", sumData["qty"]);
            }
        }


        //筛选数据
        public static System.Data.DataTable ViewFilter(System.Data.DataTable dt, string inParam)
        {
            System.Data.DataTable newTable = new System.Data.DataTable();
            System.Data.DataView dataView = new System.Data.DataView();

            // Renaming changes the caller's table itself, and the filtered copy made by ToTable
            // takes the same name.
            dt.TableName = "Gather";

            dataView.Table = dt;

            dataView.AllowDelete = true;
            dataView.AllowEdit = true;
            dataView.AllowNew = true;


            // inParam uses DataColumn expression syntax; for example, a filter such as "qty > 0"
            // keeps rows whose qty column is positive. A null or empty filter keeps every row, and
            // a malformed expression throws here.
            dataView.RowFilter = inParam;

            // ToTable copies the rows that pass the filter, in view order and with all columns,
            // into a new table, so apart from its name the source table is not changed.
            newTable = dataView.ToTable();



            return newTable;
        }
    }




    [Serializable]
    public class StockBatchNumberQuntityGatherDataSourceOther : BaseReportPagerSourceOther
    {
        public StockBatchNumberQuntityGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            System.Data.DataTable[] t = OperationReportProc.P_Xiwa_BatchGoodsQty(dbHelper, queryParams);
            // Only the first result table is returned, and any totals table from the procedure is
            // dropped.
            return t[0];


        }


        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only column names are registered, with no values taken from a sum table, and only
            // when the quantity footer setting is on.
            if (ServerCommonLibrary.Common.CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty00");
                items.Add("qtyttlsr");
                items.Add("qtyttlfc");
                items.Add("qty");
            }
        }

        //筛选数据
        public static System.Data.DataTable ViewFilter(System.Data.DataTable dt, string inParam)
        {
            // Works like the other ViewFilter: it renames the input table to Gather and returns a
            // filtered copy.
            System.Data.DataTable newTable = new System.Data.DataTable();
            System.Data.DataView dataView = new System.Data.DataView();

            dt.TableName = "Gather";

            dataView.Table = dt;

            dataView.AllowDelete = true;
            dataView.AllowEdit = true;
            dataView.AllowNew = true;


            dataView.RowFilter = inParam;

            newTable = dataView.ToTable();

            return newTable;
        }
    }
}
