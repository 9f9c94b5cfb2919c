/*
 * Server side of the account balance page. Initialize checks that the system value iniover equals
 * "1", then puts the current year and the open period into the page context. Each web method opens
 * its own DbHelper in a using block, so a connection lasts only for that call. The methods return
 * the balance grid from AtypeBalanceDAL, the C or S type ids the current operator has rights to,
 * and the full name of an account code. They also forward a function-number permission check to
 * CommonFunc.
 */
using System;
using System.Data;


using ServerCommonLibrary.Common;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 科目余额表页面服务
    /// </summary>
    public class AtypeBalanceService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            //期初结账判断
            CommonFunc.CheckError(CommonFunc.GetSysValue("iniover") != "1", "系统未期初结账，不能使用该功能。");

            // Year and period are read once at page load, so a page left open keeps the values it
            // had when it was initialized.
            Context["CurrentYear"] = CommonFunc.GetCurrentYear();
            Context["OpenPeriod"] = MonthCommon.GetCurrentOpenPeriodSix();
        }

        /// <summary>
        /// 科目余额表右边数据
        /// </summary>
        /// <param name="conditions">条件</param>
        /// <returns>数据表</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetAtypeBalance(IHashObject conditions)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // All filtering is left to AtypeBalanceDAL; the conditions object is passed
                // through unchanged.
                return AtypeBalanceDAL.GetAtypeBalance(db, conditions);
            }
        }

        /// <summary>
        /// 依类型得到编码
        /// </summary>
        /// <param name="baseType">类型</param>
        /// <returns>返回当前用户相应类型的编码</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetBaseInfoByType(string baseType)
        {
            string sql;

            // Only "C" and "S" choose a rights function, and Equals compares case-sensitively. Any
            // other code, such as "c", returns an empty table without a database call, and a null
            // baseType throws here.
            if (baseType.Equals("C"))
                sql = "SELECT CTypeID AS TypeId FROM dbo.GetUserCrights(@OperatorId)";
            else if (baseType.Equals("S"))
                sql = "SELECT STypeID AS TypeId FROM dbo.GetUserSrights(@OperatorId)";
            else
                return new DataTable();

            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The operator id comes from the session user, not from a parameter.
                db.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return db.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 通过编码得到编码对应的全名
        /// </summary>
        /// <param name="Typeid">科目编码</param>
        /// <returns>编码对应的名称</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetFullNameByTypeid(string Typeid)
        {
            // TOP 1 caps the result at one row even if a code repeats; an unknown code gives an
            // empty table.
            const string SQL = @"SELECT TOP 1 FullName FROM atypecw WHERE typeid = @Typeid";
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@Typeid", Typeid);
                return db.ExecuteSQL(SQL);
            }
        }

        /// <summary>
        /// 获得用户权限
        /// </summary>
        /// <param name="nFunctionNo">功能号</param>
        /// <returns>有权限返回true，否则返回false</returns>
        [WebMethod, NeedSyncProxy]
        public bool GetLimit(int nFunctionNo)
        {
            return CommonFunc.GetLimit(nFunctionNo);
        }
    }
}
