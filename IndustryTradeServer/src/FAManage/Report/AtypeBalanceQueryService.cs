/*
 * Prepares the account balance query page. Initialization stops when the system's opening close
 * flag is not set. Otherwise it fills Context with account classes, the current period, a
 * twelve-entry month list, the year list and the currency list for the client.
 */
using System.Collections.Generic;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common;
namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 科目余额查询
    /// </summary>
    public class AtypeBalanceQueryService : AccountQueryBaseService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Any iniover value other than "1", including a missing one, makes the condition true
            // and passes the not-yet-closed message to CheckError before any Context entry is
            // filled.
            CommonFunc.CheckError(CommonFunc.GetSysValue("iniover") != "1", "系统未期初结账，不能使用该功能。");

            Context["AtypeList"] =AtypeBalanceDAL.GetAtypeClass();//获取科目分类
            Context["CurrentPeriod"] = GetPeriod();//获取当前会计期间

            Context["SimplePeriodData"] = GetSimplePeriodHashData();
            Context["AccountYearData"] = MonthCommon.GetYearListData();

            GetCurrencyList();
        }

        #region 本位币
        /// <summary>
        /// Builds the month picker items 01 to 12; D2 pads single digits, so month 3 gets text and
        /// value "03".
        /// </summary>
        private List<IHashObject> GetSimplePeriodHashData()
        {
            List<IHashObject> list = new List<IHashObject>();

            for (int i = 1; i <= 12; i++)
            {
                IHashObject period = new HashObject();
                period["text"] = string.Format("{0:D2}",i);
                period["value"] = period["text"];
                list.Add(period);
            }
            return list;
        }

        private void GetCurrencyList()
        {
            // ROW_NUMBER follows the same Standard-descending key as the outer ORDER BY, so num
            // counts from the highest Standard rows; rows with deleted = 1 are excluded, and so
            // are rows whose deleted is NULL, because NULL <> 1 is not true in SQL.
            string selectSQL = "Select ROW_NUMBER() OVER(ORDER BY Standard desc) num ,foreignid,name " +
                               "From T_CW_Waibi " +
                               "where deleted <> 1 " +
                               "order by Standard desc, foreignid";
            // The helper is disposed right after the single query, and its result is stored in
            // Context as CurrencyList.
            using (Galbenia.Web.Script.DbHelper dbHelper = AppUtils.CreateDBHelper())
                Context["CurrencyList"] = dbHelper.ExecuteSQL(selectSQL);
        }
        #endregion
    }

  
}
