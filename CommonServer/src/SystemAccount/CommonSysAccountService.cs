/*
 * Exposes system-account maintenance to the client. Each web method forwards straight to the
 * matching static SystemAccCommon member without local logic, and returns its result where it has
 * one.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System.Data;


namespace CommonServer.SystemAccount
{
    public class CommonSysAccountService:PageService
    {
        #region 帐套明细
        [WebMethod]
        [NeedSyncProxy]
        public bool HasSystemAccount()
        {
            return ServerCommonLibrary.Common.SystemAccCommon.HasSystemAccount();
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetDataBaseList()
        {
            return ServerCommonLibrary.Common.SystemAccCommon.GetDataBaseList();
        }

        [WebMethod]
        [NeedSyncProxy]
        public void CreateSystemAccount()
        {
             ServerCommonLibrary.Common.SystemAccCommon.CreateSystemAccount();
        }

        [WebMethod]
        [NeedSyncProxy]
        public void ClearSysAccAndUser()
        {
            ServerCommonLibrary.Common.SystemAccCommon.ClearSysAccAndUser();
        }

        [NeedSyncProxy]
        [WebMethod]
        public void LoadOneSysAccUser(string AccountName)
        {
            // The account name is passed through unchanged.
            ServerCommonLibrary.Common.SystemAccCommon.LoadOneSysAccUser(AccountName);
        }

        [WebMethod]
        [NeedSyncProxy]
        public void UpdateSysAccount()
        {
             // The target is named UpdateAccount, the only member here whose name differs from its
             // wrapper's.
             ServerCommonLibrary.Common.SystemAccCommon.UpdateAccount();
        }


        #endregion 


    }
}
