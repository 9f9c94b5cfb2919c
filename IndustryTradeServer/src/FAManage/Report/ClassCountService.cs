/*
 * Serves the category statistics report. Initialize exposes the current open period.
 * GetBaseInfoByType returns the C-type or S-type ids the current user has rights to. GetAllAtype
 * and GetGridData both call P_CW_GetClassCountData with the same parameter list. GetAllAtype uses
 * mode "A" and takes its account range from the page conditions, while GetGridData uses mode "C"
 * and takes the range from its arguments. GetLimit forwards a permission check by function number.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Bills;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 类别统计表
    /// </summary>
    public class ClassCountService : FAManageService
    {

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Context["OpenPeriod"] = MonthCommon.GetCurrentOpenPeriodSix();
        }

        /// <summary>
        /// 根据科目类型获取类别信息
        /// </summary>
        /// <param name="baseType">类别类型</param>
        /// <returns>类别信息</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetBaseInfoByType(string baseType)
        {
            // strSql is only assigned for "C" or "S". The comparison is ordinal and
            // case-sensitive, so "c" or any other value returns an empty DataTable without opening
            // a connection.
            string strSql;

            if (baseType.Equals("C"))
                strSql = "SELECT CTypeID AS TypeId FROM dbo.GetUserCrights(@OperatorId)";
            else if (baseType.Equals("S"))
                strSql = "SELECT STypeID AS TypeId FROM dbo.GetUserSrights(@OperatorId)";
            else
                return new DataTable();

            // The using block disposes the DbHelper once the query returns.
            using (DbHelper dbTrans = AppUtils.CreateDBHelper())
            {

                // Both SQL texts pass @OperatorId to the rights functions, so the ids returned are
                // limited to the current user's rights.
                dbTrans.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                return dbTrans.ExecuteSQL(strSql);
            }
        }

        /// <summary>
        /// 获取所有会计科目
        /// </summary>
        /// <param name="PageParams">参数</param>
        /// <returns>会计科目</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetAllAtype(HashObject PageParams)
        {

            using (DbHelper dbTrans = AppUtils.CreateDBHelper())
            {
                // Mode "A" is sent here, while GetGridData sends "C" with otherwise identical
                // parameters. If the procedure changes, both lists must be kept in step.
                dbTrans.AddParameter("@cMode", "A");
                // The begin account comes from condition01 and the end account from condition03.
                // condition02 and condition04 are not read.
                dbTrans.AddParameter("@BeginATypeId", PageParams.GetValue<string>("condition01")); //搜索的值
                dbTrans.AddParameter("@EndATypeId", PageParams.GetValue<string>("condition03"));
                dbTrans.AddParameter("@BeginLeveal", PageParams.GetValue<int>("condition06"));
                dbTrans.AddParameter("@EndLeveal", PageParams.GetValue<int>("condition07"));
                dbTrans.AddParameter("@nLast", PageParams.GetValue<int>("condition05"));
                dbTrans.AddParameter("@AccountType", PageParams.GetValue<int>("condition08"));
                dbTrans.AddParameter("@BeginPeriod", PageParams.GetValue<int>("condition11"));
                dbTrans.AddParameter("@EndPeriod", PageParams.GetValue<int>("condition12"));
                dbTrans.AddParameter("@ForeignId", PageParams.GetValue<int>("condition21"));
                dbTrans.AddParameter("@nAccount", PageParams.GetValue<int>("condition20"));
                // GridType is read under its own key rather than a numbered condition.
                dbTrans.AddParameter("@GridType", PageParams.GetValue<int>("GridType"));
                dbTrans.AddParameter("@NoFs", PageParams.GetValue<int>("condition10"));
                dbTrans.AddParameter("@NoData", PageParams.GetValue<int>("condition13"));
                // The operator comes from the session, not from PageParams.
                dbTrans.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                return dbTrans.ExecuteProcedure("P_CW_GetClassCountData");
            }
        }

        /// <summary>
        /// 获取网格数据
        /// </summary>
        /// <param name="PageParams">参数</param>
        /// <param name="ABeginAtypeId">起始科目</param>
        /// <param name="AEndAtypeId">截止科目</param>
        /// <returns>网格数据</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetGridData(HashObject PageParams, string ABeginAtypeId, string AEndAtypeId)
        {

            using (DbHelper dbTrans = AppUtils.CreateDBHelper())
            {
                dbTrans.AddParameter("@cMode", "C");
                // The account range comes from the caller's arguments instead of condition01 and
                // condition03.
                dbTrans.AddParameter("@BeginATypeId", ABeginAtypeId); //搜索的值
                dbTrans.AddParameter("@EndATypeId", AEndAtypeId);
                dbTrans.AddParameter("@BeginLeveal", PageParams.GetValue<int>("condition06"));
                dbTrans.AddParameter("@EndLeveal", PageParams.GetValue<int>("condition07"));
                dbTrans.AddParameter("@nLast", PageParams.GetValue<int>("condition05"));
                dbTrans.AddParameter("@AccountType", PageParams.GetValue<int>("condition08"));
                dbTrans.AddParameter("@BeginPeriod", PageParams.GetValue<int>("condition11"));
                dbTrans.AddParameter("@EndPeriod", PageParams.GetValue<int>("condition12"));
                dbTrans.AddParameter("@ForeignId", PageParams.GetValue<int>("condition21"));
                dbTrans.AddParameter("@nAccount", PageParams.GetValue<int>("condition20"));
                dbTrans.AddParameter("@GridType", PageParams.GetValue<int>("GridType"));
                dbTrans.AddParameter("@NoFs", PageParams.GetValue<int>("condition10"));
                dbTrans.AddParameter("@NoData", PageParams.GetValue<int>("condition13"));
                dbTrans.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                // Runs the same procedure as GetAllAtype, so both results share its column layout
                // for a given mode.
                return dbTrans.ExecuteProcedure("P_CW_GetClassCountData");
            }
        }

        /// <summary>
        /// 权限判断
        /// </summary>
        /// <param name="nFunctionNo">功能号</param>
        [WebMethod, NeedSyncProxy]
        public bool GetLimit(int nFunctionNo)
        {
            // Forwards the function number to the shared permission check.
            return CommonFunc.GetLimit(nFunctionNo);
        }

    }

}
