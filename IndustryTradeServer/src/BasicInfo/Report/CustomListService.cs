/*
 * Serves the report page for inventory custom fields: it sets the page caption and returns the
 * CustomConfig settings for one named custom field.
 */
using System.Linq;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web;

namespace IndustryTradeServer.BasicInfo.Report
{
    /// <summary>
    /// 存货自定义项查询服务。
    /// </summary>
    public class CustomListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The caption is placed in Context after base.Initialize runs.
            Context["baseInfoCaption"] = "存货自定义项";
        }

        [NeedSyncProxy]
        [WebMethod]
        public IHashObject GetCustomData(string CustomName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@CustomName", CustomName);
                string sqlString = "select * from CustomConfig where CustomName = @CustomName";

                // Only the first matching row is turned into an object, so a duplicate CustomName
                // row is ignored.
                return DbHelper.DataTableFirstRowToObject(dbHelper.ExecuteSQL(sqlString));
            }
        }
    }
}
