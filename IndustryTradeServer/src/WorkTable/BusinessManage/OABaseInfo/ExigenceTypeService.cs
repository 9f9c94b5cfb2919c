/*
 * Maintains the list of urgency grades. ExigenceTypePagerSource fills the page's grid from
 * T_OA_ExigenceType. A delete first checks that no task uses the grade, then goes through the
 * shared OA base-type procedure.
 */
using System;
using System.Data;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    /// <summary>
    /// 紧急程度的维护页，与任务类型、申请类型同一做法（OA 基本类型 "E"）。
    /// </summary>
    public class ExigenceTypeService : PageService
    {
        public override void Initialize()
        {
            // The query parameters stay empty; the grid's query reads no filter from them.
            HashObject queryParams = new HashObject();

            Context["baseInfoCaption"] = "紧急程度";
            Context["dataSource"] = new ExigenceTypePagerSource(AppUtils.ConnectionString, queryParams);
            base.Initialize();
        }

        /// <summary>
        /// Throws with the message when any T_OA_Task row has this id in ExigenceGrade. The SQL
        /// answers 1 or 0, so ExecuteIntSQL gets a single number.
        /// </summary>
        public void checkUsed(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = "if exists(select 1 from T_OA_Task where ExigenceGrade = @ExigenceGrade) \r\n" +
                                    "   SELECT 1 \r\n" +
                                "ELSE  \r\n" +
                                   "  SELECT 0";
                dbHelper.AddParameter("@ExigenceGrade", id);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) == 1, "该紧急程度已被使用，不能删除！");
            }
        }

        /// <summary>
        /// The usage check runs first, so a grade in use throws before the procedure is reached.
        /// pMode E picks the urgency type and cMode D the delete, in the same param that already
        /// carries id.
        /// </summary>
        [WebMethod]
        public void DelExigenceType(HashObject param)
        {
            checkUsed(param.GetValue<int>("id"));
            param["pMode"] = "E";
            param["cMode"] = "D";

            OASystemProc.P_OA_EditOABaseType(param);
        }
    }

    /// <summary>
    /// Lists every grade's ID and FullName in id order. It keeps queryParams, but DoQuery does not
    /// read it.
    /// </summary>
    [Serializable]
    public class ExigenceTypePagerSource : XWDbPagerDataSource<HashObject>
    {
        public ExigenceTypePagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            return dbHelper.ExecuteSQL("SELECT [ID],[FullName] FROM T_OA_ExigenceType ORDER BY id");
        }
    }
}
