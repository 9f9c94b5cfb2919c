/*
 * Class summary report page. Initialize sets condition09 in PageParams, runs the base setup and
 * loads the currency list into Context. getCurrencyId turns a displayed currency name into its id
 * for the client.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.DAL.BusinessManage;


namespace IndustryTradeServer.FAManage.Report
{
    #region 类汇总表
    public class ClassCountQueryService : IndustryTradeServer.FAManage.Common.AccountQueryBaseService
    {
        public override void Initialize()
        {
            // Written into PageParams before base.Initialize is called.
            this.PageParams["condition09"] = "0";
            //条件
            base.Initialize();

            getCurrency();
        }
        #region 币别
        public void getCurrency()
        {
            // ROW_NUMBER uses the same ordering as the outer ORDER BY, so num 1 is the first
            // listed currency; rows whose deleted flag is any value other than 1 are included.
            string sql = "Select ROW_NUMBER() OVER(ORDER BY Standard desc,foreignid) num ,foreignid,name "
                            + "From T_CW_Waibi where deleted <> 1 order by Standard desc,foreignid";
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
                base.Context["CheckWaiBiName"] = dbHelper.ExecuteSQL(sql);
        }

        [WebMethod]
        [NeedSyncProxy]
        public int getCurrencyId(string CurrencyName)
        {
            int ret = 0;
            // Two names are mapped without a query: "全部" (all) gives 0 and "人民币" (RMB) gives 2.
            if (CurrencyName == "全部")
            {
                ret = 0;
            }
            else
                if (CurrencyName == "人民币")
                {
                    ret = 2;
                }
                else
                {
                    DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper();
                    // If several currencies share a name, the first by Standard descending, then
                    // foreignid, wins.
                    string sql = "Select foreignid From T_CW_Waibi where Name = @Name order by Standard desc,foreignid";
                    dbHelper.AddParameter("@Name", CurrencyName);
                    DataTable dbTable = dbHelper.ExecuteSQL(sql);
                    // No row, or a null or DBNull id, falls back to 0, the same id as "全部".
                    if (dbTable.Rows.Count > 0 && dbTable.Rows[0][0] != null && !Convert.IsDBNull(dbTable.Rows[0][0]))
                    {
                        ret = Convert.ToInt32(dbTable.Rows[0][0]);
                    }
                    else
                    {
                        ret = 0;
                    }
                }

            return ret;
        }
        #endregion
    }
    #endregion
}
