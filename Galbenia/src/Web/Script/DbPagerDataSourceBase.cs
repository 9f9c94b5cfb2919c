using System;
using System.Data;
using System.Text;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// A pager that runs its whole query once (DoQuery), keeps the result in the session cache,
    /// and serves pages, orders and totals from it.
    /// </summary>
    [Serializable]
    public abstract class DbPagerDataSourceBase : PagerDataSource
    {
        readonly string connectionString;
        DataOrder[] orders;

        protected DbPagerDataSourceBase(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return connectionString; }
        }

        protected abstract DataTable DoQuery(DbHelper dbHelper);

        protected internal virtual DataTable InternalDoQuery(DbHelper dbHelper)
        {
            return DoQuery(dbHelper);
        }

        /// <summary>The cached result of the query, or null before it ran.</summary>
        protected DataTable QueryCache
        {
            get { return SessionCacheManager.Get(SessionID, PagerId) as DataTable; }
        }

        /// <summary>The query's result; runs the query when it is not cached.</summary>
        public DataTable QueryData
        {
            get { return GetQueryData(); }
        }

        protected internal virtual DataTable GetQueryData()
        {
            DataTable table = QueryCache;
            if (table == null)
            {
                using (DbHelper dbHelper = new DbHelper(connectionString))
                {
                    table = InternalDoQuery(dbHelper) ?? new DataTable();
                }
                SessionCacheManager.Add(SessionID, PagerId, table);
            }
            return table;
        }

        protected internal virtual DataTable GetQueryDataForSummary()
        {
            return GetQueryData();
        }

        /// <summary>The sort of the rows served, as a DataView sort ("a ASC, b DESC").</summary>
        protected internal virtual string GetQueryViewSort()
        {
            if (orders == null) return string.Empty;
            StringBuilder sort = new StringBuilder();
            foreach (DataOrder order in orders)
            {
                if (sort.Length > 0) sort.Append(", ");
                sort.Append('[').Append(order.DataField).Append(order.Ascending ? "] ASC" : "] DESC");
            }
            return sort.ToString();
        }

        public override void SetOrders(DataOrder[] orders)
        {
            this.orders = orders;
        }

        public override void InvalidateCache()
        {
            SessionCacheManager.Remove(SessionID, PagerId);
        }

        public override int GetItemCount()
        {
            return GetQueryData().Rows.Count;
        }

        public override object GetItemList(int first, int count)
        {
            DataTable table = GetQueryData();
            string sort = GetQueryViewSort();
            if (!string.IsNullOrEmpty(sort))
            {
                table = new DataView(table) { Sort = sort }.ToTable();
            }
            return DbHelper.DataTableToItemList(table, first, count);
        }

        /// <summary>The value a row adds to the total of dataField.</summary>
        protected virtual decimal DoGetValueForSummary(string dataField, decimal value)
        {
            return value;
        }

        /// <summary>Items without a value get the sum of their column over the query's rows.</summary>
        public override IHashObject GetSummary()
        {
            SummaryItemCollection items = new SummaryItemCollection();
            AddSummaryItems(items);
            DataTable table = null;
            HashObject result = new HashObject();
            foreach (SummaryItem item in items)
            {
                if (item.Value == null)
                {
                    table = table ?? GetQueryDataForSummary();
                    decimal sum = 0;
                    if (table.Columns.Contains(item.DataField))
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            object value = row[item.DataField];
                            if (value is DBNull) continue;
                            sum += DoGetValueForSummary(item.DataField, Convert.ToDecimal(value));
                        }
                    }
                    item.Value = sum;
                }
                result[item.DataField] = item.Value;
            }
            return result;
        }
    }

    /// <summary>
    /// A pager whose query (usually a stored procedure) returns one page at a time; the count and
    /// the totals come from DoSum after a page was read.
    /// </summary>
    [Serializable]
    public abstract class SpPagerDataSourceBase : PagerDataSource
    {
        readonly string connectionString;

        /// <summary>Set false by a query that found no rows: the pager then has nothing to show.</summary>
        protected bool hasData = true;

        protected SpPagerDataSourceBase(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return connectionString; }
        }

        string CountKey
        {
            get { return PagerId + "_count"; }
        }

        string SumKey
        {
            get { return PagerId + "_sum"; }
        }

        protected abstract DataTable DoQuery(DbHelper dbHelper, int first, int count);

        protected internal virtual DataTable InternalDoQuery(DbHelper dbHelper, int first, int count)
        {
            return DoQuery(dbHelper, first, count);
        }

        /// <summary>The totals of the whole query and its row count.</summary>
        protected virtual IHashObject DoSum(DbHelper dbHelper, out int itemCount)
        {
            itemCount = 0;
            return new HashObject();
        }

        DataTable Query(int first, int count)
        {
            hasData = true;
            using (DbHelper dbHelper = new DbHelper(connectionString))
            {
                DataTable table = InternalDoQuery(dbHelper, first, count) ?? new DataTable();
                int itemCount;
                IHashObject sum = DoSum(dbHelper, out itemCount);
                if (!hasData)
                {
                    itemCount = 0;
                }
                SessionCacheManager.Add(SessionID, CountKey, itemCount);
                SessionCacheManager.Add(SessionID, SumKey, sum as HashObject ?? new HashObject(sum ?? new HashObject()));
                return table;
            }
        }

        public override object GetItemList(int first, int count)
        {
            DataTable table = Query(first, count);
            return DbHelper.DataTableToItemList(table, 0, table.Rows.Count);
        }

        public override int GetItemCount()
        {
            object count = SessionCacheManager.Get(SessionID, CountKey);
            if (count == null)
            {
                Query(0, 1);
                count = SessionCacheManager.Get(SessionID, CountKey);
            }
            return (int)count;
        }

        /// <summary>The totals DoSum gave with the last page read.</summary>
        public HashObject GetSumData()
        {
            HashObject sum = SessionCacheManager.Get(SessionID, SumKey) as HashObject;
            if (sum == null)
            {
                Query(0, 1);
                sum = SessionCacheManager.Get(SessionID, SumKey) as HashObject;
            }
            return sum;
        }

        public override void InvalidateCache()
        {
            SessionCacheManager.Remove(SessionID, CountKey);
            SessionCacheManager.Remove(SessionID, SumKey);
        }
    }
}
