using System;
using System.Collections.Generic;
using System.Reflection;
using Galbenia.Web.Script.UI;

namespace Galbenia.Web.Script
{
    /// <summary>The order of one grid column: its data field and direction.</summary>
    [Serializable]
    public class DataOrder
    {
        public string DataField { get; set; }

        public bool Ascending { get; set; }
    }

    /// <summary>A column expansion a pager adds to its grid: one group of captions and data fields.</summary>
    [Serializable]
    public class ColumnExpandInfo
    {
        readonly List<string> captions = new List<string>();
        readonly List<string> dataFields = new List<string>();
        readonly List<string> reportFields = new List<string>();

        public string Name { get; set; }

        public IList<string> Captions
        {
            get { return captions; }
        }

        public IList<string> DataFields
        {
            get { return dataFields; }
        }

        public IList<string> ReportFields
        {
            get { return reportFields; }
        }
    }

    /// <summary>A pager whose state (grouping, joins, ...) the client sets.</summary>
    public interface IPagerDataState
    {
        void SetState(object state);
    }

    /// <summary>A pager that adapts itself to the grid's saved configuration.</summary>
    public interface IPagerDataSourceGridConfig
    {
        void DoGridConfig(IHashObject gridInfo, GridConfigData gridConfig);
    }

    /// <summary>A pager whose summary items are gathered apart from the grid's.</summary>
    public interface IPagerDataInternalSummary
    {
        void AddSummaryItems(SummaryItemCollection items);
    }

    /// <summary>A pager that decides itself which query parameters the client sees.</summary>
    public interface IPagerDataSourceGetQueryParams
    {
        object GetQueryParams();
    }

    /// <summary>A pager that adds columns to its grid.</summary>
    public interface IPagerDataColumnExpand
    {
        void ExpandColumn(ColumnExpandInfo info);
    }

    /// <summary>
    /// The source of a paged grid. A page or service hands it to the client, which then asks for
    /// the count, pages and totals by the pager's id (DbPagerInfo finds it again).
    /// </summary>
    [Serializable]
    public abstract class PagerDataSource
    {
        readonly string pagerId = Guid.NewGuid().ToString("N");
        readonly string sessionId = SessionCacheManager.CurrentSessionId;

        public string PagerId
        {
            get { return pagerId; }
        }

        /// <summary>The session the pager was made in; its cached data is kept under it.</summary>
        public string SessionID
        {
            get { return sessionId; }
        }

        bool needRequeryWhenReporting = true;

        /// <summary>True while the data is read for a report (print, export) rather than for a grid page.</summary>
        public bool IsReporting { get; set; }

        /// <summary>A report (print, export) queries the data again rather than using what the grid shows.</summary>
        public bool NeedRequeryWhenReporting
        {
            get { return needRequeryWhenReporting; }
            set { needRequeryWhenReporting = value; }
        }

        public abstract int GetItemCount();

        /// <summary>The rows first .. first + count - 1.</summary>
        public abstract object GetItemList(int first, int count);

        public virtual void SetQueryParams(IHashObject queryParams)
        {
        }

        public virtual object GetQueryParams()
        {
            return null;
        }

        /// <summary>Drops cached data, so the next read queries again.</summary>
        public virtual void InvalidateCache()
        {
        }

        /// <summary>Names the columns totalled under the grid.</summary>
        public virtual void AddSummaryItems(SummaryItemCollection items)
        {
        }

        public virtual void SetOrders(DataOrder[] orders)
        {
        }

        /// <summary>The totals under the grid: each summary item's name and value.</summary>
        public virtual IHashObject GetSummary()
        {
            SummaryItemCollection items = new SummaryItemCollection();
            AddSummaryItems(items);
            HashObject result = new HashObject();
            foreach (SummaryItem item in items)
            {
                result[item.DataField] = item.Value;
            }
            return result;
        }

        /// <summary>
        /// The query parameters as a T: a HashObject gets a copy of them, another class gets each
        /// public field and property whose name (in any case) is a key.
        /// </summary>
        protected T ConvertToType<T>(IHashObject values) where T : new()
        {
            T result = new T();
            if (values == null)
            {
                return result;
            }
            IDictionary<string, object> map = result as IDictionary<string, object>;
            if (map != null)
            {
                foreach (KeyValuePair<string, object> pair in values)
                {
                    map[pair.Key] = pair.Value;
                }
                return result;
            }
            object boxed = result;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            foreach (FieldInfo field in typeof(T).GetFields(flags))
            {
                object value;
                if (values.TryGetValue(field.Name, out value))
                {
                    field.SetValue(boxed, HashObject.ConvertValue(value, field.FieldType, field.GetValue(boxed)));
                }
            }
            foreach (PropertyInfo property in typeof(T).GetProperties(flags))
            {
                object value;
                if (property.CanWrite && property.GetIndexParameters().Length == 0 && values.TryGetValue(property.Name, out value))
                {
                    property.SetValue(boxed, HashObject.ConvertValue(value, property.PropertyType, null), null);
                }
            }
            return (T)boxed;
        }
    }

    /// <summary>A pager whose query parameters are a T.</summary>
    [Serializable]
    public abstract class PagerDataSource<T> : PagerDataSource where T : new()
    {
        protected T queryParams = new T();

        public override object GetQueryParams()
        {
            return queryParams;
        }

        public override void SetQueryParams(IHashObject queryParams)
        {
            base.SetQueryParams(queryParams);
            this.queryParams = ConvertToType<T>(queryParams);
        }
    }

    /// <summary>Finds a pager handed out in this session by its id.</summary>
    public static class DbPagerInfo
    {
        const string KeyPrefix = "__pager_";

        /// <summary>Keeps the pager for the session's later page, count and total requests.</summary>
        public static void Register(PagerDataSource source)
        {
            SessionCacheManager.Add(source.SessionID, KeyPrefix + source.PagerId, source);
        }

        public static PagerDataSource GetPagerDataSource(string pagerId)
        {
            return SessionCacheManager.Get(KeyPrefix + pagerId) as PagerDataSource;
        }
    }
}
