/*
 * Loads the current user's software shortcuts from T_OA_MySoftWare, filtered by EtypeId, and
 * places them in Context["useModule"] during initialization.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.WorkTable.BusinessManage
{
    public class CustomSoftService : PageService
    {
        #region GetCustomerSoft
        public override void Initialize()
        {
            base.Initialize();
            Context["useModule"] = GetMySoft();
        }

        public DataTable GetMySoft()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select Id, EtypeId, SoftName, SoftPath From T_OA_MySoftWare " + 
                                "Where EtypeId = @EtypeId" ;
                // The user id is bound as a parameter, so only rows owned by the signed-in user
                // are returned.
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteSQL(sql);
            }
        }
        #endregion 
    }
}
