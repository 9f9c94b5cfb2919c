/*
 * Backs the page that splits a voucher's cash amount across money flow types. Initialize loads the
 * current allocation for the page's vchcode through P_CW_LoadMoneyStrameAllot into
 * Context["DataSource"]. GetDiffMoney returns the voucher's net debit minus credit on cash-checked
 * accounts. SaveMoneyStreamAllot replaces or removes one type's amount for a voucher in
 * T_CW_MoneyStreamDly. P_CW_AddMoneyStreamDly hands its arguments to BusinessManageDAL.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 资金流向分配表
    /// </summary>
    public class MoneyStreamAllotServiceService : PageService
    {
        /// <summary>
        /// 初始页面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Context["DataSource"] = ReadData();
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <returns>返回数据</returns>
        public DataTable ReadData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // vchcode is read from the page parameters as an int.
                dbHelper.AddParameter("@VoucherCode", PageParams.GetValue<int>("vchcode"));
                return dbHelper.ExecuteProcedure("P_CW_LoadMoneyStrameAllot");
            }
        }
        /// <summary>
        /// 保存资金流向分配表
        /// </summary>
        /// <param name="AVoucherCode">vchcode</param>
        /// <param name="AMoneyId">资金流向的typeId</param>
        /// <param name="ADate">录入日期</param>
        /// <param name="ATotal">本表金额</param>
        [WebMethod, NeedSyncProxy]
        public void SaveMoneyStreamAllot(int AVoucherCode, int AMoneyId, String ADate, Double ATotal)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                String sql = "";
                // A non-zero total removes the voucher's existing rows for this type and inserts
                // one new row; a zero total only deletes. For example, ATotal 150 for type 3 on
                // voucher 10 leaves the single row (ADate, 10, 3, 150).
                if (ATotal != 0)
                {
                    // The insert selects from T_CW_MoneyStreamType, so an AMoneyId with no
                    // matching type inserts nothing after the delete.
                    sql = @"Delete From T_CW_MoneyStreamDly Where TypeId = @MoneyId and VoucherID = @VoucherCode
                        Insert Into T_CW_MoneyStreamDly(Date, VoucherID, TypeID, Total) 
                        SELECT @Date, @VoucherCode, Id, @Total 
                        FROM dbo.T_CW_MoneyStreamType WHERE ID = @MoneyId";
                }
                else
                    sql = @"Delete From T_CW_MoneyStreamDly Where [TypeID] = @MoneyId and VoucherID = @VoucherCode";
                dbHelper.AddParameter("@MoneyId", AMoneyId);
                dbHelper.AddParameter("@VoucherCode", AVoucherCode);
                dbHelper.AddParameter("@Date", ADate);
                dbHelper.AddParameter("@Total", ATotal);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// 得到单据与凭证的差值
        /// </summary>
        /// <param name="vchcode">vchcode</param>
        [WebMethod,NeedSyncProxy]
        public Double GetDiffMoney(int vchcode)
        {
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                // Only lines whose account has checkcash = 1 are counted, and isnull yields 0 when
                // none match. For example, debit 500 and credit 200 give 300.
                string sql = @"SELECT isnull(SUM(d.debittotal - d.lendtotal), 0) chazhi 
                                FROM T_CW_dly d, AtypeCW sl
                                WHERE d.AtypeID = sl.TypeID and sl.checkcash = 1
                                    and d.vchcode = @Vchcode";
                dbhelper.AddParameter("@Vchcode", vchcode);
                DataTable table = dbhelper.ExecuteSQL(sql);

                // SUM without GROUP BY always yields exactly one row, so Rows[0] exists even for a
                // voucher with no lines.
                return BasicFun.StrToFloatDef(table.Rows[0]["chazhi"].ToString(), 0);
            }
        }

        /// <summary>
        /// 保存资金流向分配表
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="date">录入日期</param>
        /// <param name="voucherId">vchcode</param>
        /// <param name="typeid">资金流向的typeId</param>
        /// <param name="dTotal">本表金额</param>
        /// <param name="finish">分配状态 1为分配完成</param>
        [WebMethod, NeedSyncProxy]
        public int P_CW_AddMoneyStreamDly(int id, string date, int voucherId, int typeid, double dTotal,int finish)
        {
            // All the work happens in BusinessManageDAL. The arguments pass through unchanged, and
            // its int result is returned.
            return IndustryTradeServer.FAManage.DAL.BusinessManage.BusinessManageDAL.P_CW_AddMoneyStreamDly(id, date, voucherId, typeid,dTotal,finish);
        }
    }
}
