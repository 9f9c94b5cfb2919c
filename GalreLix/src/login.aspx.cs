/*
 * Boot page that copies login fields from the query string into the page context and decides
 * whether a user is already logged in. A request with no catalog but with SecondLogon reuses the
 * session's current user. If the session holds a time that is two seconds old or more, that user
 * is cleared instead. A detected login refreshes the session time and registers the logon page.
 */
using System;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace GalreLix
{
    public class Default : Galbenia.Web.Framework.BootLoaderPage
    {
        public override void Initialize()
        {
            base.Initialize();

            string InitialCatalog = this.GetRequest("InitialCatalog").Trim();
            string UserName = this.GetRequest("UserName").Trim();
            string UserPass = this.GetRequest("UserPass");
            string LogonDate = this.GetRequest("LogonDate").Trim();
            string secondLogon = this.GetRequest("SecondLogon");

            // True only when catalog, user name and logon date are all non-empty; the password is
            // not required.
            this.Context["IsClientRun"] = !string.IsNullOrEmpty(InitialCatalog) && !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(LogonDate);
            this.Context["InitialCatalog"] = InitialCatalog;
            this.Context["UserName"] = UserName;
            this.Context["UserPass"] = UserPass;
            this.Context["LogonDate"] = LogonDate;



            // A catalog in the query, or no SecondLogon value, means not logged in, and the
            // session is left untouched.
            if (!string.IsNullOrEmpty(InitialCatalog) || string.IsNullOrEmpty(secondLogon))
            {
                this.Context["hasLogin"] = false;
            }
            else
            {
                DateTime iTime;
                // With no parseable session time, the login simply depends on whether
                // CurrentUserId is set.
                if (DateTime.TryParse(Session["time"] == null ? "" : Session["time"].ToString(), out iTime))
                {
                    // A time stored 1.5 s ago keeps the existing login, while one stored 3 s ago
                    // clears CurrentUserId and reports no login.
                    if ((DateTime.Now - iTime).TotalMilliseconds < 2000)
                    {
                        this.Context["hasLogin"] = ServerCommonLibrary.Common.AppUtils.CurrentSession["CurrentUserId"] != null;
                    }
                    else
                    {
                        this.Context["hasLogin"] = false;
                        ServerCommonLibrary.Common.AppUtils.CurrentSession["CurrentUserId"] = null;
                    }
                }
                else
                {
                    this.Context["hasLogin"] = ServerCommonLibrary.Common.AppUtils.CurrentSession["CurrentUserId"] != null;
                }
            }

            if (ServerCommonLibrary.Common.AppUtils.ToBoolean(this.Context["hasLogin"]))
            {
                // Storing the time here starts the two-second window that the next SecondLogon
                // request is checked against.
                Session["time"] = DateTime.Now;
                Galbenia.Web.Script.Page.RegisterLoginPage("SystemInfo/LogOn.gaml", "CurrentUserId");
            }
        }

        /// <summary>
        /// Returns the first value of the query key, or "" when the key is absent, so the Trim
        /// calls above never get null.
        /// </summary>
        private string GetRequest(string name)
        {
            string[] ret = Request.QueryString.GetValues(name);
            if (ret == null) return "";
            return ret[0];
        }
    }
}
