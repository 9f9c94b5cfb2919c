/*
 * Supplies account classes for a selection page: Initialize reads the class table once and stores
 * it in Context as TabList, and GetAtypeClass exposes the same query as a web method.
 */
using System.Data;
using ServerCommonLibrary.Common;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.Report
{
    public class SelectAtypeAccountService : PageService
    {

        public override void Initialize()
        {
            base.Initialize();
            Context["TabList"] = GetAtypeClass();
        }

        [WebMethod]
        public DataTable GetAtypeClass()
        {
            // The row whose TypeID is '00000' is left out of the list.
            string sql = "select * from dbo.T_CW_AtypeClass WHERE TypeID <> '00000'";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL(sql);
            }
        }
    }
}
