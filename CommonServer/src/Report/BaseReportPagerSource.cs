/*
 * Paged data source for stored-procedure reports. The paging overload puts paging parameters and
 * an output total on the helper, calls the subclass's one-argument DoQuery, and records the total
 * in dataCount. DoSum then reports that count together with the first row of doSumTable, which a
 * subclass may fill during its query, so the sum reflects the last query that ran. Rows can also
 * be narrowed in memory by a grid filter.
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
    public class BaseReportPagerSource : XWSpPagerDataSource
    {
        protected int dataCount = 0;
        /// <summary>
        /// A subclass may set this to a table whose first row holds the summary values; null means
        /// no summary.
        /// </summary>
        protected DataTable doSumTable = null;

        public BaseReportPagerSource(string value, HashObject queryParams) : base(value)
        {
            SetQueryParams(queryParams);
        }

        protected virtual DataTable DoQuery(DbHelper dbHelper)
        {
            throw new Exception("子类没有处理数据源。");
        }

        /// <summary>
        /// Escapes [ and % for a SQL LIKE pattern. The [ replacement runs first so the brackets
        /// added around % are not escaped again; for example, "5%[a" becomes "5[%][[]a".
        /// Underscores are left as they are.
        /// </summary>
        protected string Replace(string filterStr)
        {
            filterStr = filterStr.Replace("[", "[[]");
            filterStr = filterStr.Replace("%", "[%]");
            return filterStr;
        }

        protected override DataTable DoQuery(DbHelper dbHelper, int first, int count)
        {
            // first is passed as @PageIndex and count as @PageSize, and these are left on the
            // helper for the subclass's query.
            dbHelper.AddParameter("@IsPaging", 1);
            dbHelper.AddParameter("@PageSize", count);
            dbHelper.AddParameter("@PageIndex", first);
            dbHelper.AddOutputParameter("@PageTotal", 0);
            DataTable dt = DoQuery(dbHelper);

            // A null or column-less table returns at once, leaving dataCount from the previous
            // query.
            if (dt == null || dt.Columns.Count == 0) return dt;

            object itemCountBox = 0;
            if (!string.IsNullOrEmpty(dbHelper.Command.CommandText))
                dbHelper.OutputParameters.TryGetValue("@PageTotal", out itemCountBox);
            // Without command text the count stays 0, and a DBNull output also becomes 0.
            if (itemCountBox == DBNull.Value) itemCountBox = 0;
            dataCount = AppUtils.ToInt32(itemCountBox);



            return dt;
        }

        protected override DataTable InternalDoQuery(DbHelper dbHelper, int first, int count)
        {
            DataTable dt = base.InternalDoQuery(dbHelper, first, count);

            try
            {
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

        /// <summary>
        /// itemCount comes from dataCount. Each column of doSumTable's first row becomes a key with
        /// that row's value, and with no table or no rows the hash is empty.
        /// </summary>
        protected override IHashObject DoSum(DbHelper dbHelper, out int itemCount)
        {
            itemCount = dataCount;
            IHashObject hashObject = new HashObject();
            if (doSumTable != null && doSumTable.Rows.Count > 0)
            {
                foreach (DataColumn dataColumn in doSumTable.Columns)
                    hashObject.Add(dataColumn.ColumnName, doSumTable.Rows[0][dataColumn.ColumnName]);
            }
            return hashObject;
        }

        /// <summary>
        /// Copies every key of the sum data into the summary items; null or empty sum data adds
        /// nothing.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();
            if (sumData != null && sumData.Count > 0)
            {
                foreach (string key in sumData.Keys)
                    items.Add(key, sumData[key]);
            }
        }

    }
}
