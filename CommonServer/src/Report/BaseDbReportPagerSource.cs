/*
 * Paged data source over a database query. A subclass supplies the rows, and when the query
 * parameters ask for it, those rows are narrowed in memory with a grid filter expression.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;


namespace CommonServer.Report
{
    [System.Serializable]
    public class BaseDbReportPagerSource : XWDbPagerDataSource
    {
        public BaseDbReportPagerSource(string value,
            HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable InternalDoQuery(DbHelper dbHelper)
        {
            DataTable dt = base.InternalDoQuery(dbHelper);

            try
            {
                // Filtering applies only when IsGridFilter is true and GridFilterStr is non-empty.
                // The filtered copy replaces the table, and any exception leaves the unfiltered
                // table in place.
                if (queryParams != null && queryParams.GetValue<bool>("IsGridFilter")
                    && !string.IsNullOrEmpty(queryParams.GetValue<string>("GridFilterStr")))
                {
                    DataView dv = dt.DefaultView;
                    dv.RowFilter = queryParams.GetValue<string>("GridFilterStr");
                    dt = dv.ToTable();
                }
            }
            catch (Exception)
            {
            }

            return dt;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Subclasses must override this, since the base version always throws.
            throw new Exception("子类没有处理数据源。");
        }
    }
}
