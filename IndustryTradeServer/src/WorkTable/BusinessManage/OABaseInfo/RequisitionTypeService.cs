/*
 * List page for requisition types. Initialize gives the page a pager source that reads ID and
 * FullName from T_OA_RequisitionType in id order. DelRequisitionType refuses to delete a type that
 * any T_OA_Task row uses in ReqType. Otherwise it sets pMode R and cMode D and calls the shared
 * base-type edit procedure.
 */
using System;
using System.Linq;
using System.Data;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    public class RequisitionTypeService : PageService
    {
        public override void Initialize()
        {
            HashObject queryParams = new HashObject();

            Context["baseInfoCaption"] = "申请类型";
            // The query parameters are empty because DoQuery reads the whole table without
            // filters.
            Context["dataSource"] = new ApplicationTypePagerSource(AppUtils.ConnectionString, queryParams);
            base.Initialize();
        }

        public void checkUsed(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = "if exists(select 1 from T_OA_Task where ReqType = @ReqType) \r\n" +
                                    "   SELECT 1 \r\n" + 
                                "ELSE  \r\n" +
                                   "  SELECT 0";
                dbHelper.AddParameter("@ReqType", id);
                // Raises an error and stops the delete when at least one task refers to this type
                // id.
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) == 1, "该申请类型已被使用，不能删除！");
            }
        }

        [WebMethod]
        public void DelRequisitionType(HashObject param)
        {
            checkUsed(param.GetValue<int>("id"));
            // pMode R selects requisition types and cMode D selects delete in P_OA_EditOABaseType.
            param["pMode"] = "R";
            param["cMode"] = "D";

            OASystemProc.P_OA_EditOABaseType(param);
        }


    }

    [Serializable]
    public class ApplicationTypePagerSource : XWDbPagerDataSource<HashObject>
    {
        public ApplicationTypePagerSource(string dbConnection, HashObject  queryParams)
            : base(dbConnection)
        {
            this.queryParams = queryParams;

        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            string strSql = "SELECT [ID],[FullName] FROM T_OA_RequisitionType ORDER BY id";

            return dbHelper.ExecuteSQL(strSql);
        }
    }
}
