using System.Web;
using Galbenia.Web.Script;

namespace Galbenia.XiWa.Script.Internal
{
    internal static class InternalUtils
    {
        /// <summary>The logged-on user of the session: the value under the login key (Page.RegisterLoginPage).</summary>
        internal static string GetLoginUserGuid()
        {
            HttpContext context = HttpContext.Current;
            if (context == null || context.Session == null || Page.LoginSessionKey == null) return null;
            object user = context.Session[Page.LoginSessionKey];
            return user == null ? null : user.ToString();
        }
    }
}
