using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.XiWa.Script.Internal;

namespace Galbenia.Web.UI
{
    /// <summary>
    /// The records of one self-defined data type (page parameter "datatypeid") that are not
    /// deleted, for the self-data selector.
    /// </summary>
    [Serializable]
    public class SelfDataQueryPagerSource : XWDbPagerDataSource
    {
        public SelfDataQueryPagerSource(IHashObject pageParams, string connectionString)
            : base(connectionString)
        {
            queryParams = (HashObject)pageParams ?? new HashObject();
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            XWTableManager.CreateSelfData(dbHelper);
            dbHelper.AddParameter("@dataTypeId", queryParams["datatypeid"]);
            return dbHelper.ExecuteSQL(string.Format("select * from {0} where dataTypeId = @dataTypeId and deleted = 0 order by typeId", SelfDataAppUtils.XWSelfDataTable));
        }
    }
}
