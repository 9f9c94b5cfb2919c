/*
 * Task type list page: Initialize gives the page a caption and a pager source that lists ID and
 * FullName from T_OA_TaskType in id order, and DelTaskType deletes a type through
 * OASystemProc.P_OA_EditOABaseType only after checkUsed has found no task using it.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer;

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    public class TaskTypeService : PageService
    {

        public override void Initialize()
        {
            HashObject queryParams = new HashObject();

            Context["baseInfoCaption"] = "任务类型";

            Context["dataSource"] = new TaskTypePagerSource(AppUtils.ConnectionString, queryParams);
            base.Initialize();


        }
        public void checkUsed(int id)
        {
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {

                string sql = "IF EXISTS(select Vchcode from T_OA_Task where TaskType = @TaskType) \r\n" +
                                    "                                    SELECT 1 \r\n" +
                                    "                                ELSE  \r\n" +
                                    "                                    SELECT 0";

                dh.AddParameter("@TaskType", id);
                // Any T_OA_Task row whose TaskType equals the id makes the SQL return 1 and blocks
                // the delete.
                CommonFunc.CheckError(dh.ExecuteIntSQL(sql) == 1, "该任务类型已被使用，不能删除！");
            }
        }
        [WebMethod]
        public void DelTaskType(HashObject param)
        {

            checkUsed(param.GetValue<int>("id"));
            // pMode B with cMode D is passed to the base-type procedure; the check above runs
            // first, so a used type never reaches it.
            param["pMode"] = "B";
            param["cMode"] = "D";
            OASystemProc.P_OA_EditOABaseType(param);
        }

    }

    [Serializable]
    public class TaskTypePagerSource : XWDbPagerDataSource<HashObject>
    {
        public TaskTypePagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {

            // This source ignores queryParams and always returns every task type.
            return dbHelper.ExecuteSQL("SELECT [ID], [FullName] FROM T_OA_TaskType ORDER BY id");

        }
    }
}
