/*
 * Reads opening-balance data for the accounting module. Four of the five methods open their own
 * DbHelper and dispose it on return. One runs the opening-data procedure, two query the account
 * table atypecw for assistant-accounting flags and account details, and one lists account classes.
 * GetOtherIniData instead works on a DbHelper owned by the caller and returns the error message
 * that the named procedure writes to an output parameter.
 */
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.DAL.BusinessManage
{
    /// <summary>
    /// 期初数据访问
    /// </summary>
    public static class IniDAL
    {
        /// <summary>
        /// 读取期初数据
        /// </summary>
        public static DataTable GetBeginData(string mode, string atypeId, int typeId, string operatorer)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", mode);
                dbHelper.AddParameter("@szAtypeID", atypeId);
                dbHelper.AddParameter("@HsTypeID", typeId);
                dbHelper.AddParameter("@szOperator", operatorer);
                return dbHelper.ExecuteProcedure("P_XIWA_GetBeginData");
            }
        }

        /// <summary>
        /// 读取科目辅助核算信息
        /// </summary>
        public static DataRow GetAssistantInfo(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The six check flags are cast to text and joined into one string, one character
                // per flag when each is a single digit, so flags 1,0,0,1,0,0 give "100100".
                // CheckWaibi is cast to int.
                string sql = @"select (cast(CHECKDEP as nvarchar)+ cast(checkbtype as nvarchar)+cast(checketype as nvarchar)+ cast(checkqty as nvarchar) + cast(checkclient as nvarchar) + 
                                        cast(checkmtype as nvarchar)) as assistant, Cast(CheckWaibi as Int) as CheckWaibi, CheckWaibiId
                                from atypecw where typeid = @TypeId";
                dbHelper.AddParameter("@TypeId", typeId);
                // Only the first matching row for the given typeid is returned.
                return CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            }
        }

        /// <summary>
        /// 读取科目信息
        /// </summary>
        public static IHashObject GetAtypeInfo(string atypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The left join keeps the account even when it has no foreign-currency row, and
                // isnull then turns the missing Flat and name into empty strings.
                string sql = @"select a.checkmtypeid as ItemId,a.FullName,a.direction, a.CheckWaiBi as IsHasForeign, a.CheckWaibiId, isnull(b.Flat,'') as ForeignSign, isnull(b.name,'') as ForeignName,
                                   a.CHECKDEP as hasDepartMent,a.checkbtype as hasVender,a.checketype  as hasEmployee,a.checkqty as hasQty,a.checkclient as hasCustomer,a.checkmtype as hasItem  
                                  from atypecw a left join t_cw_waibi b on a.checkwaibiID = b.ForeignId where a.typeid = @TypeId";
                dbHelper.AddParameter("@TypeId", atypeId);
                // The single row becomes an IHashObject keyed by the aliased column names.
                return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
            }
        }

        /// <summary>
        /// 读取科目类别
        /// </summary>
        public static DataTable GetATypeClass()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The batch numbers the classes from 0 in OrderNo order with IDENTITY into a temp
                // table, adds cbBalance and cbYearBalance as 0.0, selects the rows and drops the
                // table. The third class in OrderNo order gets classNumber 2.
                return dbHelper.ExecuteSQL("select IDENTITY(INT, 0, 1) as classNumber, FullName, TypeID, Direction, BalanceC, InitProp, 0.0 as cbBalance, 0.0 as cbYearBalance into #aaa from T_CW_AtypeClass Order by OrderNo select * from #aaa drop table #aaa");
            }
        }

        /// <summary>
        /// 读取其他期初数据
        /// </summary>
        public static DataTable GetOtherIniData(DbHelper dbHelper, int mode, string proceName, out string errorMessage)
        {
            // The caller supplies the DbHelper and the procedure name and keeps ownership of the
            // connection; nothing here disposes it.
            dbHelper.AddParameter("@prm_Kind", mode);
            // AppCode starts at 0 and ErrorMsg at an empty string. Both are input-output, so the
            // procedure can overwrite them.
            dbHelper.AddInputOutputParameter("@prm_AppCode", 0);
            dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");
            IHashObject outParams = new HashObject();
            DataTable table = dbHelper.ExecuteProcedureAndOutputParameter(proceName, out outParams);
            // Only the error message is read back; @prm_AppCode stays in outParams.
            errorMessage = outParams.GetValue<string>("@prm_ErrorMsg");
            return table;
        }
    }
}
