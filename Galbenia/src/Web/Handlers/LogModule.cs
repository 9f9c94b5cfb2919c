using System;
using System.Diagnostics;
using System.Threading;
using System.Web;
using Galbenia.Logging;

namespace Galbenia.Web.Handlers
{
    /// <summary>
    /// 日志模块 (Web.config: system.web/httpModules). Starts the LogWriter, which sets
    /// LogQueue.LogModuleStarted so that DbHelper queues its statements, and queues a WebLogItem
    /// for each request answered.
    /// </summary>
    public class LogModule : IHttpModule
    {
        const string SessionIdKey = "LogModule.SessionId";

        public void Init(HttpApplication application)
        {
            LogWriter.Start();
            // The session is released before EndRequest: its id is kept once the handler has run.
            application.PostRequestHandlerExecute += delegate
            {
                HttpContext context = application.Context;
                if (context.Session != null) context.Items[SessionIdKey] = context.Session.SessionID;
            };
            application.EndRequest += delegate { EndRequest(application.Context); };
        }

        /// <summary>
        /// The item of the answered request: its time from the request's start, its status (the
        /// code of the HttpException it ended with, if any) and who asked for it.
        /// </summary>
        internal static void EndRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;
            Exception error = context.Error;
            HttpException httpError = error as HttpException;

            WebLogItem item = new WebLogItem();
            item.DateTime = context.Timestamp;
            item.EndDateTime = DateTime.Now;
            item.ElapsedMilliseconds = (long)(item.EndDateTime - item.DateTime).TotalMilliseconds;
            item.SessionId = context.Session == null ? (string)context.Items[SessionIdKey] : context.Session.SessionID;
            item.Url = request.Path;
            item.Params = request.QueryString.ToString();
            item.Referrer = request.Headers["Referer"];
            item.Server = request.Url.GetLeftPart(UriPartial.Authority);
            item.IPAddress = request.UserHostAddress;
            item.HostName = request.UserHostName;
            item.Browser = request.UserAgent;
            item.ContentType = response.ContentType ?? string.Empty;
            item.IsError = error != null;
            item.Status = httpError != null ? httpError.GetHttpCode() : (error != null ? 500 : response.StatusCode);
            item.ProcessId = Process.GetCurrentProcess().Id;
            item.ThreadId = Thread.CurrentThread.ManagedThreadId;
            LogQueue.Enqueue(item);
        }

        public void Dispose()
        {
        }
    }
}
