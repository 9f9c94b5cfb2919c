/*
 * Runs the subject summary stored procedure P_XIWA_SubjectGather on a DbHelper that the caller
 * supplies, and returns one hash that holds both the procedure's output values and its result
 * rows. The query hash supplies the filters. The method adds the current user id itself, and three
 * output parameters start at 0 before the call.
 */
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.DAL.Report
{
    /// <summary>
    /// 科目汇总表数据库访问
    /// </summary>
    public class SubjectGatherDAL
    {
        /// <summary>
        /// P_XIWA_SubjectGather - 科目汇总表
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static IHashObject P_XIWA_SubjectGather(DbHelper dbHelper, IHashObject queryParams)
        {
            IHashObject hash = new HashObject();

            // Each filter key is read from the query hash and bound to the procedure parameter of
            // the same name, except for the two renamed keys noted below.
            dbHelper.AddParameter("@Period", queryParams.GetValue<int>("Period"));
            dbHelper.AddParameter("@VoucherType", queryParams.GetValue<int>("VoucherType"));
            dbHelper.AddParameter("@DebitSubject", queryParams.GetValue<string>("DebitSubject"));
            dbHelper.AddParameter("@LendSubject", queryParams.GetValue<string>("LendSubject"));
            dbHelper.AddParameter("@Logic", queryParams.GetValue<int>("Logic"));
            dbHelper.AddParameter("@DebitCond", queryParams.GetValue<int>("DebitCond"));
            dbHelper.AddParameter("@LendCond", queryParams.GetValue<int>("LendCond"));
            // The @InputNo parameter takes the value of the "etypeid" key, and @Mode below takes
            // the lower-case "mode" key.
            dbHelper.AddParameter("@InputNo", queryParams.GetValue<string>("etypeid"));
            dbHelper.AddParameter("@SubjectLevel", queryParams.GetValue<int>("SubjectLevel"));
            dbHelper.AddParameter("@Currency", queryParams.GetValue<int>("Currency"));
            dbHelper.AddParameter("@Mode", queryParams.GetValue<int>("mode"));
            dbHelper.AddParameter("@RangeType", queryParams.GetValue<int>("RangeType"));
            dbHelper.AddParameter("@RangeStart", queryParams.GetValue<string>("RangeStart"));
            dbHelper.AddParameter("@RangeEnd", queryParams.GetValue<string>("RangeEnd"));
            dbHelper.AddParameter("@VoucherState", queryParams.GetValue<int>("VoucherState"));
            // These three output parameters are seeded with 0, and the values the procedure writes
            // back arrive in the hash returned through the out argument.
            dbHelper.AddOutputParameter("@VoucherCount", 0);
            dbHelper.AddOutputParameter("@HaveKeepAcnt", 0);
            dbHelper.AddOutputParameter("@AttachCount", 0);
            dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
            DataTable table = dbHelper.ExecuteProcedureAndOutputParameter("P_XIWA_SubjectGather", out hash);

            IHashObject result = hash;
            // Storing the table under "SubjectGatherData" lets callers read the rows and output
            // values such as @VoucherCount from a single object.
            result["SubjectGatherData"] = table;

            return result;
        }
    }
}
