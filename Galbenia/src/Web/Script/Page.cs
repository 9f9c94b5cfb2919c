using System;
using System.Web;
using System.Web.SessionState;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// The base of every server page (".gspx") and service (".ajax"). The handler attaches the
    /// request's HttpContext, calls Initialize and then renders or answers; a page that writes
    /// the response itself calls End.
    /// </summary>
    public class Page
    {
        static string loginPage;
        static string loginSessionKey;

        HttpContext httpContext;
        /// <summary>The page's Context.</summary>
        protected readonly PageContext context = new PageContext();

        /// <summary>Called by the handlers before Initialize.</summary>
        internal void Attach(HttpContext httpContext)
        {
            this.httpContext = httpContext;
        }

        public HttpContext HttpContext
        {
            get { return httpContext ?? HttpContext.Current; }
        }

        public HttpRequest Request
        {
            get { return HttpContext.Request; }
        }

        public HttpResponse Response
        {
            get { return HttpContext.Response; }
        }

        public HttpSessionState Session
        {
            get { return HttpContext == null ? null : HttpContext.Session; }
        }

        /// <summary>Values the page hands to its client view.</summary>
        public PageContext Context
        {
            get { return context; }
        }

        /// <summary>What the page is: the assembly its class is in.</summary>
        public PageInfo PageInfo
        {
            get { return new PageInfo(GetType().Assembly.GetName().Name); }
        }

        readonly System.Collections.Generic.List<string> scriptIncludes = new System.Collections.Generic.List<string>();
        readonly System.Collections.Generic.Dictionary<string, object> controls = new System.Collections.Generic.Dictionary<string, object>();
        readonly System.Text.StringBuilder initScript = new System.Text.StringBuilder();

        /// <summary>The script files the page's HTML includes (service proxies, ...).</summary>
        public System.Collections.Generic.IList<string> ScriptIncludes
        {
            get { return scriptIncludes; }
        }

        /// <summary>The script run when the page's HTML has loaded.</summary>
        public string InitScript
        {
            get { return initScript.ToString(); }
        }

        /// <summary>Includes the client proxy script of a service: "&lt;assembly&gt;/&lt;type&gt;.ajax/js".</summary>
        public void RegiserWebServiceScriptInclude(string assemblyName, string typeName)
        {
            string include = assemblyName + "/" + typeName + ".ajax/js";
            if (!scriptIncludes.Contains(include)) scriptIncludes.Add(include);
        }

        public void AddControl(string id, object control)
        {
            controls[id] = control;
        }

        public void AddInitScript(string script)
        {
            initScript.AppendLine(script);
        }

        /// <summary>True once End was called: the page has written its whole response.</summary>
        public bool IsEnded { get; private set; }

        public virtual void Initialize()
        {
        }

        /// <summary>Ends the page's output: nothing more is written after it.</summary>
        public void End()
        {
            IsEnded = true;
            if (HttpContext != null && HttpContext.ApplicationInstance != null)
            {
                HttpContext.ApplicationInstance.CompleteRequest();
            }
        }

        /// <summary>
        /// Names the view that logs a user on, and the session value that is set once a user
        /// has logged on.
        /// </summary>
        public static void RegisterLoginPage(string gamlPath, string sessionKey)
        {
            loginPage = gamlPath;
            loginSessionKey = sessionKey;
        }

        public static string LoginPage
        {
            get { return loginPage; }
        }

        /// <summary>The session value that holds the logged-on user.</summary>
        public static string LoginSessionKey
        {
            get { return loginSessionKey; }
        }
    }

    /// <summary>The values a page hands to its client view.</summary>
    [Serializable]
    public class PageContext : HashObject
    {
        /// <summary>The values themselves.</summary>
        public IHashObject Data
        {
            get { return this; }
        }
    }

    /// <summary>Names the assembly of a page's class.</summary>
    public class PageInfo
    {
        public PageInfo(string assemblyName)
        {
            AssemblyName = assemblyName;
        }

        public string AssemblyName { get; private set; }
    }

    /// <summary>Marks a page or service class that may be used before a user has logged on.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NoNeedLoginAttribute : Attribute
    {
    }

    /// <summary>A page that writes a file to the response itself (download pages).</summary>
    public class FileContent : Page
    {
    }

    /// <summary>A page that writes binary data (an image, ...) to the response itself.</summary>
    public class BinaryContent : Page
    {
    }
}
