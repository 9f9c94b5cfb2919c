using System;
using System.Collections;
using Galbenia.XiWa.Script;

namespace Galbenia.Web.UI
{
    /// <summary>
    /// The pager of a report distributed by date periods, as the distributing chart reads it: its
    /// number fields and its data. No page of the first commit makes one.
    /// </summary>
    [Serializable]
    public abstract class DateDistributingQueryPager : XWDbPagerDataSource
    {
        /// <summary>The number columns the chart sums.</summary>
        public IList BaseSummaryFields;

        protected DateDistributingQueryPager(string connectionString)
            : base(connectionString)
        {
        }
    }
}
