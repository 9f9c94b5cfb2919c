/*
 * Lets a logged-in session switch to another operator. Initialize records the current public
 * database name and puts the operator list into the page context. CheckPasswordIsRight is the
 * entry point: it checks the chosen operator's password and then performs the switch. The switch
 * refuses operators this host may not use, writes a login cookie, checks the encryption lock
 * through CommonFunc.CheckToKen, copies the operator's row into session keys, and finally updates
 * the in-memory logon record for this logon guid. The result is 0 on success and negative on a
 * wrong password or a failed lock check.
 */
using System;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using System.Web;
namespace IndustryTradeServer.SystemInfo
{
	/// <summary>
	/// 切换操作员
	/// </summary>
	public class ChangeOPService : PageService
	{
        private string userName;
        private string dbName;

        public override void Initialize()
        {
            base.Initialize();
            // Kept in a field because UserLogOn later writes it into the login cookie.
            dbName = CurrentUser.GetCurrentPubDBName();
            Context["userNames"] = GetUserList();
        }

        #region 登录相关方法
        private int UserLogOn(string userId, string userName, string userPass, HashObject kenParam)
        {
            // CheckChangeUser returns true when the switch must be refused, so this error stops
            // the call before the cookie or the session is touched.
            CommonFunc.CheckError(CheckChangeUser(userId), "该主机已登录其它操作员，不能再登录所选操作员。");
            //把账套名和用户名存到cookie中
            HttpCookie cookie = new HttpCookie("T8Login");
            cookie["CurrentPubDBName"] = HttpUtility.UrlEncode(dbName);
            cookie["CurrentUserName"] = HttpUtility.UrlEncode(userName);
            // The cookie keeps the database name and the user name URL-encoded and expires five
            // days from now.
            cookie.Expires = DateTime.Now.AddDays(5);
            //保存cookie
            HttpContext.Current.Response.Cookies.Add(cookie);
            // Returns 0 on success, or passes back the negative lock-check result unchanged.
            return DoUserLoginCore(userId, userPass, kenParam);
        }

        /// <summary>
        /// 检测登录
        /// </summary>
        private int DoUserLoginCore(string userID, string userPass, HashObject kenParam)
        {
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                myHelper.AddParameter("@etypeid", userID);
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(myHelper, @"select b.password,b.ismanager,b.etypeid,b.Usercode,b.fullname from t_gbl_loginuser b where b.etypeid=@etypeid");
                CommonFunc.CheckError(dr == null, "找不到用户【{0}】。", userName);
                //检测加密锁
                int result = CommonFunc.CheckToKen(myHelper, kenParam.GetValue<bool>("isken"), kenParam.GetValue<string>("passcode"), kenParam.GetValue<bool>("hasinstallcontrol"), userID);
            
                // A negative lock result ends the login before any session key is written, so the
                // session still holds the previous operator.
                if (result < 0) 
                    return result;
                AppUtils.CurrentSession["CurrentUserId"] = (object)(dr["etypeid"].ToString());
                AppUtils.CurrentSession["CurrentUserName"] = (object)(dr["fullname"].ToString());
                AppUtils.CurrentSession["CurrentUserCode"] = (object)(dr["usercode"].ToString());
                AppUtils.CurrentSession["CurrentIsAdmin"] = (object)(dr["ismanager"].ToString());
                // Runs last, after the session keys are written, and changes the logon record only
                // when one exists for the current logon guid.
                RefLogonUser();
                return 0;
            }
        }

        private void RefLogonUser()
        {
            LogonUserType user = LogonUserFunc.FindLogonUser(CurrentUser.GetCurrentLogOnGuid());
            if (user != null)
                user.eTypeid = CurrentUser.GetCurrentUserId();
        }

        /// <summary>
        /// Switching to the operator already in use is always allowed. Otherwise the logon record
        /// is checked: if it shows operators already counted for this host (same database, local
        /// IP, local name and WAN IP) and the chosen one is not among them, the switch is refused.
        /// With no logon record, or a count of zero, the switch is allowed.
        /// </summary>
        private bool CheckChangeUser(string etypeid)
        {
            string guid = CurrentUser.GetCurrentLogOnGuid();
            if (etypeid == CurrentUser.GetCurrentUserId())
                return false;

            LogonUserType logonuser = LogonUserFunc.FindLogonUser(guid);
            if (logonuser != null)
            {
                int localCount = LogonUserFunc.GetLocalEtypeCount(logonuser.dataBaseName, guid, logonuser.localIP, logonuser.localName, logonuser.wanIP);
                if (localCount > 0 && !LogonUserFunc.ContainsLocalEtype(logonuser.dataBaseName, etypeid, logonuser.localIP, logonuser.localName, logonuser.wanIP))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        [NeedSyncProxy]
        [WebMethod]
        public int GetPassLevel()
        {
            using (DbHelper myHelper = AppUtils.CreateDBHelper())
            {
                myHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                DataTable dt = myHelper.ExecuteSQL("Select pass_code,pass_have, pass_level From T_GBL_LoginUser Where EtypeId = @EtypeId");
                // Only the first matching row is used. int.Parse throws if pass_level is empty or
                // not a number, and -1 means the current user has no login row.
                if (dt.Rows.Count > 0)
                    return int.Parse(dt.Rows[0]["pass_level"].ToString());
                else
                    return -1;
            }
        }

        [WebMethod]
        public int CheckPasswordIsRight(string userId, string userName, string userPass, HashObject kenParam)
        {
            //取得用户信息并且验证用户登录密码是否正确
            if (SystemInfoProc.P_Gbl_CheckPassword(userId, userPass) == 1)
            {
                // Reached only when the password procedure returns exactly 1. Any other result
                // returns -1 and leaves the session and the cookie unchanged.
                return UserLogOn(userId, userName, userPass, kenParam);
            }
            else return -1;
        }

        private DataTable GetUserList()
        {
            return SystemInfoProc.P_Gbl_GetLogOnUser();
        }
    }
}
