/*
 * Selector data source that escapes the search text and then picks one of two virtual queries: a
 * type tree when not filtering, or a flat list when filtering. Both return an empty table unless a
 * subclass overrides them.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

using CommonServer.Report;



namespace CommonServer.Selector
{
    [System.Serializable]
    public class BaseSelectorPagerSource : BaseReportPagerSource
    {
        public BaseSelectorPagerSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Escapes [, % and _, in that order, for a LIKE pattern, and writes the result back
            // into queryParams so later queries read the escaped text; for example, "a_b" becomes
            // "a[_]b".
            string tmpFilterStr = queryParams.GetValue<string>("filterStr", "");
            tmpFilterStr = tmpFilterStr.Replace("[", "[[]");
            tmpFilterStr = tmpFilterStr.Replace("%", "[%]");
            tmpFilterStr = tmpFilterStr.Replace("_", "[_]");
            queryParams["filterStr"] = tmpFilterStr;

            // A parID of "99999" returns an empty table without running either query.
            if (queryParams["parID"].ToString() == "99999")
                return new DataTable();

            // The list query runs only when isFilter is true and the escaped text is non-empty;
            // otherwise the tree query runs.
            if (!queryParams.GetValue<bool>("isFilter") || string.Empty.Equals(tmpFilterStr))
            {
                return QueryTypeTree(dbHelper);
            }
            else
            {
                return QueryTypeList(dbHelper);
            }
        }

        protected virtual DataTable QueryTypeTree(DbHelper dbHelper)
        {
            return new DataTable();
        }

        protected virtual DataTable QueryTypeList(DbHelper dbHelper)
        {
            return new DataTable();
        }
    }
}
