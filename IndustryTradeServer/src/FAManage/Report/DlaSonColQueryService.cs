/*
 * Backs a report page: initialization stores the current period and a currency list in Context,
 * and its web methods return a stored-procedure result and resolve a currency name to its id.
 */
using System;
using System.Data;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 带数量的明细分类账
    /// </summary>
    public class DlaSonColQueryService : AccountQueryBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["CurPeriod"] = GetPeriod();
            GetCurrencyList();
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetSonColAtype(IHashObject param)
        {
            IHashObject obj = new HashObject();
            // The procedure's return code and result table are passed back together, under the
            // keys value and table, so the caller gets both in one object.
            DefaultProcReturnValue procReturnValue = ReportDAL.P_CW_GetSonColAtype(param);

            obj.Add("value", procReturnValue.retCode);
            obj.Add("table", procReturnValue.retDataTable);

            return obj;
        }

        private void GetCurrencyList()
        {
            // Currencies flagged as standard come first and are numbered from 1, with ties ordered
            // by foreignid. Rows with deleted = 1 are left out.
            string sql = "Select ROW_NUMBER() OVER(ORDER BY Standard desc) num ,foreignid,name From T_CW_Waibi where deleted <> 1 order by Standard desc, foreignid";
            // The helper is disposed once the query returns, while the table it produced stays in
            // Context for the page.
            using (DbHelper db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
                Context["CurrencyList"] = db.ExecuteSQL(sql);
        }

        [WebMethod, NeedSyncProxy]
        public int getCurrencyId(string CurrencyName)
        {
            int result = -1;
            // "全部" maps to -1, the value this method also returns when no id is found.
            if (CurrencyName == "全部")
            {
                result = -1;
            }
            else
            {
                DbHelper db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper();
                // If several currencies share a name, ordering by Standard puts a standard one
                // first, and its id is the one taken.
                string sql = "Select foreignid From T_CW_Waibi where Name = @Name order by Standard desc";
                db.AddParameter("@Name", CurrencyName);
                DataTable tbl = db.ExecuteSQL(sql);
                // Each check guards the next: Rows[0] is read only once a row exists, and
                // Convert.ToInt32 runs only on a non-null value.
                if (tbl.Rows.Count > 0 && tbl.Rows[0][0] != null && tbl.Rows[0][0] != DBNull.Value)
                {
                    result = Convert.ToInt32(tbl.Rows[0][0]);
                }
                else
                {
                    result = -1;
                }
            }

            return result;
        }
    }
}
