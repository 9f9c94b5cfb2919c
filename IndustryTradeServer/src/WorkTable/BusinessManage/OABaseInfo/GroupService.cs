/*
 * Manages message groups. Initialize fills Context with the caption, a paged group source built
 * with empty parameters, and the group list, all set before base.Initialize runs. GetList puts a
 * fixed entry with id 0 ahead of the real groups from T_OA_MsgGroup. Deleting, fetching and adding
 * groups go to OASystemProc procedures, and IsGroupExists checks an id.
 */
using System;
using System.Linq;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    public class GroupService : PageService
    {
        public override void Initialize()
        {
            HashObject param = new HashObject();
            this.Context["baseInfoCaption"] = "消息组设置";

            // The pager source gets an empty HashObject, so its first query runs with no filters.
            this.Context["dataSource"] = new GroupPagerSource(AppUtils.ConnectionString, param);

            this.Context["ListSource"] = this.GetList();
            base.Initialize();
        }

        [WebMethod]
        public DataTable GetList()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {                
                // The fixed id-0 label row is added above the real groups, and the result is
                // ordered by id, so it always sorts first among non-negative ids.
                string sql = string.Format(@"SELECT 0 as [id],'已分组操作员' as [groupname] 
                           union all
                           select [id],[groupname]
                           FROM T_OA_MsgGroup ORDER BY id");

                return helper.ExecuteSQL(sql);
            }
        }

        [WebMethod]
        public void DelGroup(HashObject param)
        {
            OASystemProc.P_OA_DelGroup(param);
        }

        [WebMethod, NeedSyncProxy]
        public bool IsGroupExists(int groupid)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Returns 1 or 0 from SQL, and only 1 maps to true.
                string sql = @"IF EXISTS(select 1 from T_OA_MsgGroup where id = @Id) 
                                    SELECT 1 
                                ELSE  
                                    SELECT 0";
                helper.AddParameter("@Id", groupid);

                return helper.ExecuteIntSQL(sql) == 1;
            }
        }

        [WebMethod]
        public void P_OA_GetGroup(HashObject param)
        {
            OASystemProc.P_OA_GetGroup(param);
        }

        [WebMethod, NeedSyncProxy]
        public int AddGroup(HashObject param)
        {
            // Returns the integer result of P_OA_AddGroup unchanged.
            return OASystemProc.P_OA_AddGroup(param);
        }
    }
    [Serializable]
    public class GroupPagerSource : XWDbPagerDataSource<HashObject>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public GroupPagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection)
        {
            // The base constructor takes only the connection, so the query parameters are stored
            // here for DoQuery.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The supplied dbHelper is not used. The group rows come from
            // OASystemProc.P_OA_GetGroup with the stored parameters.
            return OASystemProc.P_OA_GetGroup(queryParams);
        }
    }
}
