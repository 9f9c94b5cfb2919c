using System;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace Galbenia.Web.Handlers
{
    /// <summary>
    /// The ".gspx" handler. A ".gspx" file names its page class (&lt;%@ Page Class="Namespace.Type,
    /// Assembly" %&gt;). The handler creates the page, gives a service page the query string as its
    /// PageParams, runs Initialize and answers the page's Context as a JSON object, unless the
    /// page wrote its own response and called End.
    /// </summary>
    public class PageHandlerFactory : IHttpHandlerFactory
    {
        static readonly Regex classPattern = new Regex(@"<%@\s*Page\b[^%]*\bClass\s*=\s*""([^""]+)""", RegexOptions.IgnoreCase);

        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            string file = pathTranslated ?? context.Request.PhysicalPath;
            if (!File.Exists(file))
            {
                throw new HttpException(404, string.Format("没有页面“{0}”", context.Request.FilePath));
            }
            Match match = classPattern.Match(File.ReadAllText(file));
            if (!match.Success)
            {
                throw new HttpException(500, string.Format("页面“{0}”没有指定 Class", context.Request.FilePath));
            }
            Type type = Type.GetType(match.Groups[1].Value, true);
            if (!typeof(Page).IsAssignableFrom(type))
            {
                throw new HttpException(500, string.Format("“{0}”不是页面类", type.FullName));
            }
            return new PageHandler { PageType = type };
        }

        public void ReleaseHandler(IHttpHandler handler)
        {
        }
    }

    internal class PageHandler : IHttpHandler, IRequiresSessionState
    {
        public Type PageType;

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            Page page = (Page)Activator.CreateInstance(PageType);
            page.Attach(context);

            HashObject pageParams = new HashObject();
            NameValueCollection query = context.Request.QueryString;
            foreach (string name in query.AllKeys)
            {
                if (name != null) pageParams[name] = query[name];
            }
            Open(page, pageParams);

            if (!page.IsEnded)
            {
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentEncoding = System.Text.Encoding.UTF8;
                context.Response.Write(AjaxJson.Serialize(page.Context));
            }
        }

        /// <summary>
        /// Opens an attached page: a service page takes the parameters as its PageParams and may
        /// refuse to open; then the page runs Initialize.
        /// </summary>
        internal static void Open(Page page, HashObject pageParams)
        {
            PageService service = page as PageService;
            if (service != null)
            {
                service.PageParams = pageParams;
                service.CheckCanOpen(pageParams);
            }
            page.Initialize();
        }
    }
}
