/*
 * Lists and deletes frequently used units of one type. Initialize saves CommonUnitType in the
 * session and loads the top ten units of that type, ordered by frequency and then rec, both
 * descending. DeleteData reads the type back from the session, deletes the named unit of that type
 * and returns the refreshed top-ten list.
 */
using System.Data;
using Galbenia.Web;
using Galbenia.Web.Script;

namespace CommonServer.Selector
{
    /// <summary>
    /// 常用单位的选择器的后台服务
    /// </summary>
    public class SelectCommonUnitService : Galbenia.Web.Ajax.PageService
    {
        //常用单位类型在页面打开(Initialize)时取得；DeleteData 的调用不经过 Initialize，
        //所以按当前用户的会话保存，而不是所有用户共用一个静态字段。
        public int commontUnitType
        {
            get { return ServerCommonLibrary.Common.AppUtils.ToInt32(ServerCommonLibrary.Common.AppUtils.CurrentSession["SelectCommonUnitService.commontUnitType"]); }
            set { ServerCommonLibrary.Common.AppUtils.CurrentSession["SelectCommonUnitService.commontUnitType"] = value; }
        }

        public override void Initialize()
        {
            base.Initialize();
            // The type must be stored before GetData and any later DeleteData call, since both use
            // it to filter rows.
            commontUnitType = PageParams.GetValue<int>("CommonUnitType");
            Context["dataSource"] = GetData(commontUnitType);
        }

        private DataTable GetData(int commontUnitType)
        {
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // The type is an int formatted into the SQL. Top 10 limits the list, and rec
                // breaks ties between units with the same frequency.
                return dbHelper.ExecuteSQL(string.Format("SELECT Top 10 Unit From CommonUnit where type = {0} order by frequency DESC,rec desc", commontUnitType));
            }
        }

        /// <summary>
        /// 删除列表中的常用单位
        /// </summary>
        /// <param name="unitName">数据表中的显示单位</param>
        /// <returns></returns>
        [Galbenia.Web.Ajax.WebMethod]
        [Galbenia.Web.Ajax.NeedSyncProxy]
        public DataTable DeleteData(string unitName)
        {
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                 // The unit name is passed as a parameter, while the type comes from the value
                 // stored in the session.
                 dbHelper.AddParameter("@unitName", unitName);
                 dbHelper.ExecuteIntSQL(string.Format("DELETE CommonUnit WHERE type = {0} AND Unit = @unitName", commontUnitType));
                // The delete runs before the reload on the same helper, so the returned list no
                // longer contains the deleted unit.
                return dbHelper.ExecuteSQL(string.Format("SELECT Top 10 Unit From CommonUnit where type = {0} order by frequency DESC,rec desc", commontUnitType));
            }
        }
    }
}
