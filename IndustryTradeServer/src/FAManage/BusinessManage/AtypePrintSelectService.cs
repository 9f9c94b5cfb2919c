/*
 * Backs the account print query page. GetATypeData runs P_CW_AtypePrint for the current user and
 * returns its table with the procedure's return value. GetYearData returns the current year
 * together with the available years. AccountYearDateEnds returns the start and end dates for a
 * year plus the opening year.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
	/// 科目打印查询条件服务
	/// </summary>
    public class AtypePrintSelectService:FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod]
        public IHashObject GetATypeData(string cMode)
        {
            IHashObject obj = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", cMode);
                dbHelper.AddParameter("@OperateID", CurrentUser.GetCurrentUserId());
                // The account id and both dates are fixed, so the result varies only with cMode
                // and the current operator.
                dbHelper.AddParameter("@ATypeID", "00000");
                dbHelper.AddParameter("@BeginDate", "");
                dbHelper.AddParameter("@EndDate", "");
                int returnValue;
                DataTable atypeData = dbHelper.ExecuteProcedureAndReturnValue("P_CW_AtypePrint", out returnValue);
                // Clients read the return value under this exact key.
                obj["ReutrnValue"] = returnValue;
                obj["DataTable"] = atypeData;
            }
            return obj;
        }
        /// <summary>
        /// 获取年份信息
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public IHashObject GetYearData()
        {
            IHashObject obj = new HashObject();
            //取上次用过的年份，如果为0返回系统当前登录年份
            obj["CurrentYear"] = CommonFunc.GetCurrentYear();
            //取年份数据
            obj["YearData"] = MonthCommon.GetYearDataFromOpenYear();
            return obj;
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject AccountYearDateEnds(int Year)
        {
            IHashObject obj = new HashObject();
            string start = "";
            string end = "";
            // start and end begin empty and come back through ref; if the call leaves them unset,
            // the client receives empty strings.
            MonthCommon.AccountYearDateEnds(Year, ref start, ref end);
            obj["BeginDate"] = start;
            obj["EndDate"] = end;
            // Integer division by 100 drops the last two digits, e.g. 12345 becomes 123.
            obj["OpenYear"] = CommonFunc.GetOpenPeriod() / 100;

            return obj;
        }
    }
}
