/*
 * Static data access for the item account reports. Each method opens its own DbHelper and runs one
 * stored procedure or SQL statement. Where the query needs it, the method binds the current user
 * ID. Results come back as a table, a hash of output parameters, or a flag. GetAccountBook and
 * GetBeginData read named keys from a query hash and use empty strings or 0 for missing ones.
 * HasDepartmentRights answers a single yes/no rights check. The methods share no state.
 */
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.FAManage.DAL.Report
{
    /// <summary>
    /// 核算项目账轮次数据层
    /// </summary>
    public static class MtypeAccountDAL
    {
        /// <summary>
        /// 获取核算项目基本信息
        /// </summary>
        /// <param name="strSql"></param>
        public static DataTable GetMtypeBasicInfo(string strSql)
        {
            using (DbHelper newDbHelper = AppUtils.CreateDBHelper())
            {
                // Runs the caller's SQL text exactly as given, with no parameters bound, and
                // returns its rows.
                return newDbHelper.ExecuteSQL(strSql);
            }
        }
        /// <summary>
        /// Only the mode, the user and the account ID vary. The other type IDs and the dates are
        /// sent as empty strings, and the account flag and level as 0. The table and the
        /// procedure's return code both come back.
        /// </summary>
        public static DataTable GetMtypeAssAtypeAccountData(string strMode, string strAtypeId, out int returnValue)
        {
            using (DbHelper newDbHelper = AppUtils.CreateDBHelper())
            {
                newDbHelper.AddParameter("@prm_Mode", strMode);
                newDbHelper.AddParameter("@prm_OperateID", CurrentUser.GetCurrentUserId());
                newDbHelper.AddParameter("@prm_ATypeID", strAtypeId);
                newDbHelper.AddParameter("@prm_MTypeDlID", string.Empty);
                newDbHelper.AddParameter("@prm_XTypeID", string.Empty);
                newDbHelper.AddParameter("@prm_Account", 0);
                newDbHelper.AddParameter("@prm_level", 0);
                newDbHelper.AddParameter("@prm_SDate", string.Empty);
                newDbHelper.AddParameter("@prm_EDate", string.Empty);
                return newDbHelper.ExecuteProcedureAndReturnValue("P_CW_MXtypeFX", out returnValue);
            }
        }
        /// <summary>
        /// Maps query keys onto the P_CW_AccountBook parameters. A missing key becomes an empty
        /// string (or 0 for ii_Account), so the procedure always receives every parameter.
        /// </summary>
        public static DataTable GetAccountBook(IHashObject queryParams)
        {
            using (DbHelper newDbHelper = AppUtils.CreateDBHelper())
            {
                newDbHelper.AddParameter("@prm_AccountType", queryParams.GetValue<string>("is_AccountType", string.Empty));
                newDbHelper.AddParameter("@prm_Xtype", queryParams.GetValue<string>("ic_XType", string.Empty));
                newDbHelper.AddParameter("@prm_OperateID", CurrentUser.GetCurrentUserId());
                newDbHelper.AddParameter("@prm_SummFlat", queryParams.GetValue<string>("is_SummFlat", string.Empty));
                newDbHelper.AddParameter("@prm_Atypeid", queryParams.GetValue<string>("is_Atypeid", string.Empty));
                newDbHelper.AddParameter("@prm_Dtypeid", queryParams.GetValue<string>("is_Dtypeid", string.Empty));
                newDbHelper.AddParameter("@prm_Etypeid", queryParams.GetValue<string>("is_Etypeid", string.Empty));
                newDbHelper.AddParameter("@prm_Btypeid", queryParams.GetValue<string>("is_Btypeid", string.Empty));
                // @prm_Mtypeid takes its value from the key ii_Level, read as a string.
                newDbHelper.AddParameter("@prm_Mtypeid", queryParams.GetValue<string>("ii_Level", string.Empty));
                newDbHelper.AddParameter("@prm_MtypeidDL", queryParams.GetValue<string>("is_MtypeDlid", string.Empty));
                newDbHelper.AddParameter("@prm_STime", queryParams.GetValue<string>("is_STime", string.Empty));
                newDbHelper.AddParameter("@prm_ETime", queryParams.GetValue<string>("is_ETime", string.Empty));
                newDbHelper.AddParameter("@prm_Account", queryParams.GetValue<int>("ii_Account", 0));
                newDbHelper.AddParameter("@Prm_AtypeSQL", queryParams.GetValue<string>("is_XtypeIDSQL", string.Empty));
                return newDbHelper.ExecuteProcedure("P_CW_AccountBook");
            }
        }

        public static IHashObject GetBeginData(IHashObject queryParams)
        {
            using (DbHelper newDbHelper = AppUtils.CreateDBHelper())
            {
                newDbHelper.AddParameter("@is_Mode", queryParams.GetValue<string>("is_Mode", string.Empty));
                // The value under as_Tablename is passed through as @prm_select.
                newDbHelper.AddParameter("@prm_select", queryParams.GetValue<string>("as_Tablename", string.Empty)); //表名
                newDbHelper.AddParameter("@prm_atypeid", queryParams.GetValue<string>("as_AtypeId", string.Empty));
                newDbHelper.AddParameter("@prm_btypeid", queryParams.GetValue<string>("as_BtypeId", string.Empty));
                newDbHelper.AddParameter("@prm_etypeid", queryParams.GetValue<string>("as_EtypeId", string.Empty));
                newDbHelper.AddParameter("@prm_dtypeid", queryParams.GetValue<string>("as_DtypeId", string.Empty));
                newDbHelper.AddParameter("@prm_mtypeid", queryParams.GetValue<string>("as_MtypeId", string.Empty));
                newDbHelper.AddParameter("@prm_enddate", queryParams.GetValue<string>("as_EndDate", string.Empty));
                newDbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                // IsCheckBase is always sent as 0 from here.
                newDbHelper.AddParameter("@IsCheckBase", 0);
                // All nine outputs are seeded with 0.0, so they are bound as floating-point
                // values.
                newDbHelper.AddOutputParameter("@prm_qicqty", 0.0);
                newDbHelper.AddOutputParameter("@prm_qicyue", 0.0);
                newDbHelper.AddOutputParameter("@prm_ljdebitqty", 0.0);
                newDbHelper.AddOutputParameter("@prm_ljdebit", 0.0);
                newDbHelper.AddOutputParameter("@prm_ljlendqty", 0.0);
                newDbHelper.AddOutputParameter("@prm_ljlend", 0.0);
                newDbHelper.AddOutputParameter("@prm_wqicyue", 0.0);
                newDbHelper.AddOutputParameter("@prm_wljdebit", 0.0);
                newDbHelper.AddOutputParameter("@prm_wljlend", 0.0);
                // The outputs come back as a hash rather than a table; ExecMerge reads such a hash
                // by the "@"-prefixed parameter name.
                return newDbHelper.ExecuteOutputParameterProcedure("P_CW_GetCurrentTotal");
            }
        }
        /// <summary>
        /// 检查当前用户是否有部门的权限。
        /// </summary>
        /// <param name="strTypeId">部门ID。</param>
        /// <returns>当前用户是否有部门的权限。</returns>
        public static bool HasDepartmentRights(string strTypeId)
        {
            using (DbHelper newDbHelper = AppUtils.CreateDBHelper())
            {
                // The IF EXISTS form always returns one integer, 1 or 0, so ExecuteIntSQL gets a
                // value even when the department is not in the user's rights.
                string strSql = @"IF EXISTS(SELECT 1 FROM dbo.GetUserHasRightsD(@OperatorId) t WHERE t.TypeID = @TypeId) SELECT 1 ELSE SELECT 0 ";
                newDbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                newDbHelper.AddParameter("@TypeId", strTypeId);
                return ((int)newDbHelper.ExecuteIntSQL(strSql)) == 1;
            }
        }
    }
}
