/*
 * Keeps the current user's login for the feedback site. Initialize loads the stored username, the
 * decrypted password and the wrongpw flag from T_GBL_SiteLogin. SaveSetting stores an encrypted
 * password through P_GBL_ChangeFeedbackSetting, and DeleteSetting removes the user's row. Each
 * query is keyed by the current user's id as etypeid.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SystemInfo
{
    public class FeedbackSettingService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sqlstr = "Select username,password,wrongpw From T_GBL_SiteLogin Where etypeid = @etypeid";
                dbHelper.AddParameter("@etypeid", CurrentUser.GetCurrentUserId());
                DataRow dr = dbHelper.ExecuteFirstRowSQL(sqlstr);
                // With no stored row, the page gets empty credentials and wrongpw false instead of
                // values from the table.
                if (dr == null)
                {
                    Context["username"] = "";
                    Context["password"] = "";
                    Context["wrongpw"] = false;
                }
                else
                {
                    Context["username"] = dr["username"].ToString();
                    Context["password"] = AESCommon.DecryptByAES(dr["password"].ToString());
                    Context["wrongpw"] = Convert.ToBoolean(dr["wrongpw"]);
                }
            }
        }

        [WebMethod]
        public void SaveSetting(string username, string password)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@etypeid", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@username", username);
                // The password is AES-encrypted here, matching the DecryptByAES call in Initialize
                // that reads it back.
                dbHelper.AddParameter("@password", AESCommon.EncryptByAES(password));
                dbHelper.ExecuteNonQueryProcedure("P_GBL_ChangeFeedbackSetting");
            }  
        }

        [WebMethod]
        public void DeleteSetting()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sqlstr = "Delete From T_GBL_SiteLogin Where etypeid = @etypeid";
                dbHelper.AddParameter("@etypeid", CurrentUser.GetCurrentUserId());
                dbHelper.ExecuteNonQuerySQL(sqlstr);
            }
        }

        [WebMethod]
        public string GetFeedbackCountParams(string username, string password)
        {
            IHashObject hashParam = new HashObject();
            hashParam["UserName"] = username;
            hashParam["Password"] = password;
            // The credentials are joined into URL parameter form under UserName and Password, and
            // the whole string is encrypted, so the caller receives one AES-encrypted value rather
            // than the plain values.
            return AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(hashParam));
        }
    }
}
