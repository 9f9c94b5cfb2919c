/*
 * Serves the current user's software list in T_OA_MySoftWare. Initialize gives the page a pager
 * source that selects ID, SoftName and SoftPath from rows whose Etypeid is the current user id,
 * ordered by id. GetCount returns how many of those rows exist. Delete passes the client's hash to
 * OASystemProc.EditMySoftWare with the mode set to D.
 */
#region Using Directives

using System;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

#endregion Using Directives

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    public class MySoftWareService : PageService
    {
        #region Initialize
        public override void Initialize()
        {
            base.Initialize();

            // The hash stays empty because DoQuery filters only by the current user id and reads
            // no query parameter.
            HashObject p = new HashObject();
            Context["dataSource"] = new CommonToolsPagerSource(AppUtils.ConnectionString, p);
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void Delete(HashObject param)
        {
            // The mode is set on the caller's hash itself before EditMySoftWare reads it.
            param["cMode"] = "D";
            OASystemProc.EditMySoftWare(param);
        }
        #endregion Initialize

        [WebMethod, NeedSyncProxy]
        public int GetCount()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This counts the same rows the grid source selects, since both filter Etypeid by
                // the current user id.
                string sql = "select Count(*) from T_OA_MySoftWare where etypeid = @EtypeId";
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteIntSQL(sql);
            }
        }
    }

    [Serializable]
    public class CommonToolsPagerSource : XWDbPagerDataSource<HashObject>
    {
        public CommonToolsPagerSource(string dbConnection, HashObject queryParams) : base(dbConnection)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            string sql = @"SELECT [ID], [SoftName], [SoftPath] FROM T_OA_MySoftWare where Etypeid = @EtypeId  ORDER BY id";
            dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteSQL(sql);
        }
    }
}
