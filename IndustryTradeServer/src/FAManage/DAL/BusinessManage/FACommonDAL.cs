/*
 * Static finance lookups. Each one runs a parameterized SQL statement and turns the result into a
 * bool, a string or a hash. Every method except one opens and disposes its own DbHelper. The
 * GetATypeFullPath overload that takes a helper works on the caller's helper, so it can share that
 * caller's connection. Most bool checks wrap their query as "if exists … Select 1 else Select 0",
 * so ExecuteIntSQL gets 1 or 0 and "== 1" becomes the answer. The three rights checks read
 * per-user rights functions for the current user id and match type ids by prefix.
 */
using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.DAL.BusinessManage
{
    /// <summary>
    /// 财务有关
    /// </summary>
    public static class FACommonDAL
    {
        public static bool ATypeIsExists(string atypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Rows with Deleted = 1 count as missing. A NULL Deleted also fails "<> 1" in SQL,
                // so those rows are not counted either.
                string sql = "if exists(Select 1 From AtypeCw Where TypeId = @TypeId and Deleted <> 1)\r\n                                    Select 1\r\n                                Else\r\n                                    Select 0";

                dbHelper.AddParameter("@TypeId", atypeId);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        public static bool ATypeHasRights(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The match is a prefix match. For typeId "0001", a rights row for "000101" is
                // enough. An empty typeId becomes '%', so it matches any rights row the user has.
                string sql = "if exists(Select 1 From dbo.GetUserARights(@OperatorId) Where ATypeId like @ATypeId + '%')\r\n                                    Select 1\r\n                                Else\r\n                                    Select 0";

                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@ATypeId", typeId);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        public static bool BTypeHasRights(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same prefix rule as the account check, but against the user's B-type rights
                // function.
                string sql = "if exists(Select 1 From dbo.GetUserBrights(@OperatorId) Where BTypeId like @BTypeId + '%')\r\n                                    Select 1\r\n                                Else\r\n                                    Select 0";

                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@BTypeId", typeId);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        public static bool DepartmentHasRights(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same prefix rule again, applied to department ids from the user's D-type rights
                // function.
                string sql = "if exists(Select 1 From dbo.GetUserDrights(@OperatorId) Where DtypeId like @DtypeId + '%')\r\n                                    Select 1\r\n                                Else\r\n                                    Select 0";

                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@DtypeId", typeId);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        public static string GetATypeFullPath(string atypeId, string sign)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Opens a helper only for this one call and disposes it when the overload returns.
                return GetATypeFullPath(dbHelper, atypeId, sign);
            }
        }

        public static string GetATypeFullPath(DbHelper dbHelper, string atypeId, string sign)
        {
            string sql = "Select dbo.fn_CW_AtypePath(@AtypeId, @Sign) AS PathName";
            dbHelper.AddParameter("@AtypeId", atypeId);
            dbHelper.AddParameter("@Sign", sign);
            DataTable dt = dbHelper.ExecuteSQL(sql);
            // If the function yields NULL, the cell is DBNull, and its ToString is empty. So both
            // no row and a NULL path give an empty string.
            return dt.Rows.Count == 0 ? string.Empty : dt.Rows[0]["PathName"].ToString();
        }

        public static IHashObject GetATypeInfoByID(string atypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", atypeid);
                // Only the first row is used. When the id is not found, each selected column still
                // becomes a key with an empty string, so callers always get the same six keys. For
                // example, an unknown id gives typeid "", parid "" and so on.
                DataTable dt = dbHelper.ExecuteSQL("select typeid, parid, usercode, name, fullname, direction from atypecw where typeid = @typeid");
                IHashObject hash = new HashObject();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    hash.Add(dt.Columns[i].ColumnName, dt.Rows.Count > 0 ? dt.Rows[0][dt.Columns[i].ColumnName] : string.Empty);
                }
                return hash;
            }
        }

        /// <summary>
        /// 财务年结压凭证检查
        /// </summary>
        public static bool CheckVoucherNotBook()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // A voucher counts only when it has at least one row in T_CW_dly, and accounte and
                // cancelmanno are both empty strings and draft is 2. Vouchers in other periods are
                // ignored.
                string sql = "if exists(SELECT 1 FROM T_CW_dlyndx dn, T_CW_dly da WHERE dn.accounte = '' AND dn.period = @Period AND dn.draft = 2 AND dn.vchcode = da.vchcode AND dn.cancelmanno = '')\r\n                                    Select 1  \r\n                                Else  \r\n                                    Select 0 ";

                // Only the current period from GetCurrentPeriodSix is checked. No period is taken
                // from the caller.
                helper.AddParameter("@Period", MonthCommon.GetCurrentPeriodSix());
                return helper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 年结检查月份是否已经结账
        /// </summary>
        /// <returns></returns>
        public static bool CheckPeriodIsCheckOut(int period)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = @"Select ispmjz From T_Gbl_MonthProc Where Period = @Period";
                helper.AddParameter("@Period", period);
                // Only an ispmjz of exactly 1 gives true. Any other value means the period is
                // treated as not closed.
                return helper.ExecuteIntSQL(sql) == 1;
            }
        }
    }
}
