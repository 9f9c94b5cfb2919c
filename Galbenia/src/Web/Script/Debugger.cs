using System.Web;

namespace Galbenia.Web.Script
{
    public static class Debugger
    {
        /// <summary>True when the web application runs in debug mode (compilation debug="true" in Web.config).</summary>
        public static bool IsActivated
        {
            get { return HttpContext.Current != null && HttpContext.Current.IsDebuggingEnabled; }
        }
    }
}
