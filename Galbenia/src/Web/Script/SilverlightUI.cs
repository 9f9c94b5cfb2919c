using System.Web;

namespace Galbenia.Web.Script
{
    /// <summary>What the framework keeps for the Silverlight client's pages in the session.</summary>
    public static class SilverlightUI
    {
        const string VerificationCodeKey = "__VerificationCode_";

        /// <summary>The last verification code shown to this session under the id; null when none was shown.</summary>
        public static string GetLastVerificationCode(string id)
        {
            HttpContext context = HttpContext.Current;
            return context == null || context.Session == null ? null : context.Session[VerificationCodeKey + id] as string;
        }
    }
}
