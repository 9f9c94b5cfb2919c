/*
 * Pager data source that fills its table by running the stored procedure named in the
 * procedureName entry of the page parameters, passing the parameters entry as its arguments.
 */
using System;
using System.Web;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script.Internal;
using Galbenia.XiWa.Script;

namespace Galbenia.XiWa.UI
{
    [Serializable]
    public class CustomReportQueryPagerSource : Galbenia.XiWa.Script.XWDbPagerDataSource
    {
        public CustomReportQueryPagerSource(IHashObject pageParams,string connectString)
            : base(connectString)
        {
            
            // A null pageParams becomes an empty HashObject; any other value must be a HashObject
            // or the cast throws.
            this.queryParams = pageParams==null?new HashObject (): (HashObject)pageParams;
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            return dbHelper.ExecuteProcedure(this.queryParams.GetValue<string>("procedureName"), (IHashObject)this.queryParams["parameters"]);
        }
    }
}
