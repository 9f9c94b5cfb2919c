/*
 * Supplies the paged data source for preset reminder time types, reading ID, FullName and Minute
 * from T_OA_PresetTimeType.
 */
using System;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Data;

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    // 查询表对象
    [Serializable]
    public class PresetTimeTypePagerSource : XWDbPagerDataSource<HashObject>
    {
        public PresetTimeTypePagerSource(String dbConnection, HashObject queryParams)
                : base(dbConnection)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {

            // The SQL has no WHERE clause, so every row of the table is selected, sorted by id.
            return dbHelper.ExecuteSQL(@"SELECT [ID],[FullName],[Minute] FROM T_OA_PresetTimeType ORDER BY id");
        }

    }
}
