/*
 * Backs the cost calculation report page with two web methods: one reports whether system
 * initialization has finished by passing the shared check straight through, and the other looks up
 * a product's full name and user code by its type id with a parameterized query, opening and
 * disposing its own database connection for the call.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;


namespace CommonServer.CostCalculate
{
    /// <summary>
    /// Helpers for the cost calculation report page.
    /// </summary>
    public class ReportCostCalculateService : PageService
    {
        /// <summary>
        /// 系统初始化是否执行
        /// </summary>
        /// <returns></returns>
        [WebMethod()]
        [NeedSyncProxy]
        public bool CheckIniOver()
        {
            return CommonFunc.CheckIniOver();
        }
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetPtypeNameAndCode(string Ptypeid)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // There is no TOP clause, so every ptype row with a matching typeid is returned,
                // and an id that matches nothing gives no rows.
                string Sql = @"SELECT fullname, usercode FROM ptype WHERE typeid = @Ptypeid ";
                dbHelper.AddParameter("@Ptypeid", Ptypeid);
                DataTable dt= dbHelper.ExecuteSQL(Sql);

                return dt;
            }
        }


    }


   

}
