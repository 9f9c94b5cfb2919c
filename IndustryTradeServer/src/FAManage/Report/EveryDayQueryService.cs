/*
 * Daily ledger query service: Initialize runs the base setup and then loads the currency list into
 * the page context, while two web methods turn user choices into display text and ids.
 * GetATypeFullPathAndCode formats an account for display, and getCurrencyId maps a currency name
 * back to its foreignid, using 0 both for the "all" choice and for an unknown name.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report
{
    public class EveryDayQueryService : AccountQueryBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            getCurrency();
        }

        [NeedSyncProxy, WebMethod]
        public string GetATypeFullPathAndCode(string atypeId)
        {
            // Only the empty string short-circuits; otherwise the result reads as the account user
            // code, a space, and the full path joined by "->".
            if (atypeId == string.Empty)
                return string.Empty;
            else
                return string.Format("{0} {1}", FACommonDAL.GetATypeInfoByID(atypeId).GetValue<string>("usercode"), FACommonDAL.GetATypeFullPath(atypeId, "->"));
        }

        /// <summary>
        /// 币种信息
        /// </summary>
        public void getCurrency()
        {
            // ROW_NUMBER gives each non-deleted currency a running num in the same order as the
            // list, with the standard currency first.
            string sql = @"Select ROW_NUMBER() OVER(ORDER BY Standard desc,foreignid) num ,foreignid,name From T_CW_Waibi where deleted <> 1 order by Standard desc,foreignid";
            using (DbHelper dbHelper1 = AppUtils.CreateDBHelper())
                Context["CheckWaiBiName"] = dbHelper1.ExecuteSQL(sql);
        }

        [NeedSyncProxy,WebMethod]
        public int getCurrencyId(string CurrencyName)
        {
            int foreignId = 0;
            // "全部" (all) maps to 0 without a query.
            if (CurrencyName == "全部")
            {
                foreignId = 0;
            }
            else
            {
                DbHelper dbHelper = AppUtils.CreateDBHelper();
                string sql = "Select foreignid From T_CW_Waibi where Name = @name order by Standard desc,foreignid";
                dbHelper.AddParameter("@name", CurrencyName ?? string.Empty);
                DataTable dt = dbHelper.ExecuteSQL(sql);
                if (dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value)
                {
                    foreignId = Convert.ToInt32(dt.Rows[0][0]);
                }
                else
                {
                    foreignId = 0;
                }
            }
            return foreignId;
        }
    }
}
