/*
 * Serves a subject-gather report page and its helper calls. Initialize fills the page context from
 * the page parameters. GetDataSource and SubjectGatherData both call P_XIWA_SubjectGather: the
 * first returns only the "SubjectGatherData" table and the second returns the whole result object.
 * Other web methods turn the current accounting year or a period number into start and end date
 * strings, look up an account by user code after several checks, and check a permission.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report
{
    public class SubjectGatherService : IndustryTradeServer.FAManage.Common.FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The query runs during initialization with the page parameters, so the page opens
            // with data already in its context.
            Context["dataSource"] = GetDataSource(this.PageParams);
        }

        [WebMethod, NeedSyncProxy]
        public System.Data.DataTable GetDataSource(IHashObject param)
        {
            using (DbHelper db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                IHashObject ihs = SubjectGatherDAL.P_XIWA_SubjectGather(db, param);
                // If the procedure result has no such key, an empty DataTable with no columns is
                // returned instead of null.
                if(ihs.ContainsKey("SubjectGatherData"))
                    return ihs.GetValue<System.Data.DataTable>("SubjectGatherData");
                return new System.Data.DataTable();
            }
        }

        /// <summary>
        /// 获取会计当前年的年开始日期和年结束日期
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetCurrentYearDateEnds()
        {
            IHashObject result = new HashObject();
            string startDate = "", endDate = "";
            // Both dates are filled through ref parameters. If the call leaves them untouched, the
            // client receives empty strings.
            ServerCommonLibrary.Common.MonthCommon.AccountYearDateEnds(ServerCommonLibrary.Common.CommonFunc.GetCurrentYear(),
                ref startDate, ref endDate);

            result["StartDate"] = startDate;
            result["EndDate"] = endDate;
            return result;
        }

        /// <summary>
        /// 根据期间获取开始日期和结束日期
        /// </summary>
        /// <param name="nPeriod"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetPeriodDateEnds(int nPeriod)
        {
            IHashObject result = new HashObject();
            string startDate = "", endDate = "";
            // Uses the same ref pattern as GetCurrentYearDateEnds, but the range comes from a
            // period number instead of the current year.
            ServerCommonLibrary.Common.MonthCommon.SixPeriodToDate(nPeriod, ref startDate, ref endDate);
            result["StartDate"] = startDate;
            result["EndDate"] = endDate;
            return result;
        }

        /// <summary>
        /// 根据科目助记码查科目是否存在以及科目是否有权限
        /// </summary>
        /// <param name="usercode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetAtypeByUserCode(string usercode)
        {
            using (DbHelper db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                string sql = "SELECT * FROM Atypecw where usercode = @UserCode and deleted = 0";
                db.AddParameter("@UserCode", usercode);

                System.Data.DataTable atdt = db.ExecuteSQL(sql);
                
                // Each CheckError call is given the error condition itself, with its message. The
                // three checks here are: no matching row, a typeid of exactly five characters, and
                // no rights on the account.
                ServerCommonLibrary.Common.CommonFunc.CheckError((atdt.Rows.Count == 0), "没有找到对应的科目信息。");
                string fullgroup = atdt.Rows[0]["typeid"].ToString();

                // Only the length of typeid is tested here. Any typeid of five characters is
                // refused, and the message names the account's fullname.
                ServerCommonLibrary.Common.CommonFunc.CheckError((fullgroup.Length == 5),
                    string.Format("不能查询{0}的明细账，请重新选择{0}下的科目。", atdt.Rows[0]["fullname"].ToString()));

                ServerCommonLibrary.Common.CommonFunc.CheckError((!ATypeHasRights(atdt.Rows[0]["typeid"].ToString())), 
                    string.Format("会计科目[{0}]没有权限。", atdt.Rows[0]["fullname"].ToString()));

                // Only the first matching row is returned, as a hash object keyed by column name.
                return DbHelper.DataTableFirstRowToObject(atdt);
            }
        }

        [WebMethod, NeedSyncProxy]
        public void HasDetailRight()
        {
            // There is no return value, so the caller learns the outcome only through the
            // CheckError call when GetLimit(1822) is false.
            ServerCommonLibrary.Common.CommonFunc.CheckError(!ServerCommonLibrary.Common.CommonFunc.GetLimit(1822), "您没有查看明细分类账的权限。");
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject SubjectGatherData(HashObject queryParams)
        {
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            { 
               // Unlike GetDataSource, this returns the full result object from the procedure,
               // including any keys besides "SubjectGatherData".
               return  SubjectGatherDAL.P_XIWA_SubjectGather(dbHelper, queryParams);
            }
        }
    }
}
