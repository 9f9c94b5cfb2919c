/*
 * Routes ".ajax" URLs to a service and, optionally, one of its web methods. The factory resolves
 * the assembly, type and method from the URL, then hands them to a handler. A method marked
 * ReadOnlySession gets a handler class that asks ASP.NET for read-only session state. The handler
 * reads the JSON body, creates the service and either opens it as a page or binds the body's
 * values to the method's parameters by name. Every outcome is written as JSON.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Newtonsoft.Json.Linq;

namespace Galbenia.Web.Handlers
{
    /// <summary>
    /// The ".ajax" handler. "&lt;Assembly&gt;/&lt;Namespace.Type&gt;.ajax/&lt;Method&gt;" creates the
    /// WebService (most often a PageService) Namespace.Type of that assembly and calls its
    /// [WebMethod] Method with the values that the request's JSON object names by parameter name.
    /// Without a method the service opens as a page: the object is its PageParams (of a
    /// PageService), it runs Initialize and answers its Context. The answer is {"result": value}, or {"error": {"message", "type"}}.
    /// </summary>
    public class AjaxHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            AjaxHandler handler = new AjaxHandler();
            string path = context.Request.FilePath;
            // "/App/Galbenia/Demo.Orders.ajax" loses ".ajax" and splits into "", "App",
            // "Galbenia", "Demo.Orders", so the last two parts are the assembly and the type;
            // fewer than three parts cannot hold both.
            string[] parts = path.Substring(0, path.Length - ".ajax".Length).Split('/');
            // PathInfo is the text after ".ajax": "/Save/" gives "Save", and no text means open as
            // a page.
            string methodName = context.Request.PathInfo.Trim('/');

            Type type = parts.Length < 3 ? null : FindService(parts[parts.Length - 2], parts[parts.Length - 1]);
            if (type == null)
            {
                // A handler is still returned so the 404 is answered as JSON by ProcessRequest.
                handler.NotFound = string.Format("没有服务“{0}”", path);
                return handler;
            }
            handler.ServiceType = type;
            if (methodName.Length > 0)
            {
                handler.Method = FindWebMethod(type, methodName);
                if (handler.Method == null)
                {
                    handler.NotFound = string.Format("服务“{0}”没有 WebMethod “{1}”", type.FullName, methodName);
                    return handler;
                }
                // FindWebMethod only returns methods carrying the attribute, so attribute is not
                // null here.
                WebMethodAttribute attribute = (WebMethodAttribute)Attribute.GetCustomAttribute(handler.Method, typeof(WebMethodAttribute));
                if (attribute.ReadOnlySession)
                {
                    // ASP.NET chooses session locking by the interfaces a handler implements, so a
                    // separate class is needed. With read-only state, calls of one session may run
                    // side by side.
                    return new ReadOnlySessionAjaxHandler { ServiceType = handler.ServiceType, Method = handler.Method };
                }
            }
            return handler;
        }

        public void ReleaseHandler(IHttpHandler handler)
        {
        }

        internal static Type FindService(string assemblyName, string typeName)
        {
            Assembly assembly;
            try
            {
                // A name that fails to load, whatever the reason, is treated as no service.
                assembly = Assembly.Load(assemblyName);
            }
            catch (Exception)
            {
                // No such assembly in bin.
                return null;
            }
            Type type = assembly.GetType(typeName, false);
            // The URL can only create concrete WebService types.
            return type != null && typeof(WebService).IsAssignableFrom(type) && !type.IsAbstract ? type : null;
        }

        /// <summary>
        /// The public [WebMethod] of that name; of overloads, the one with the fewest parameters
        /// is taken.
        /// </summary>
        internal static MethodInfo FindWebMethod(Type type, string name)
        {
            MethodInfo found = null;
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                // Of two overloads with the same parameter count, the one listed first by
                // GetMethods is kept.
                if (method.Name == name && method.IsDefined(typeof(WebMethodAttribute), true)
                    && (found == null || method.GetParameters().Length < found.GetParameters().Length))
                {
                    found = method;
                }
            }
            return found;
        }
    }

    internal class AjaxHandler : IHttpHandler, IRequiresSessionState
    {
        public Type ServiceType;
        public MethodInfo Method;
        public string NotFound;

        public bool IsReusable
        {
            // Each handler holds the type and method of one request.
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentEncoding = System.Text.Encoding.UTF8;
            if (NotFound != null)
            {
                context.Response.StatusCode = 404;
                context.Response.Write(AjaxJson.Error(new HttpException(404, NotFound)));
                return;
            }
            string answer;
            try
            {
                answer = AjaxJson.Result(Invoke(context));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Method.Invoke wraps the method's exception; unwrapping it lets the client see
                // the method's own message and type.
                if (ex is TargetInvocationException && ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }
                answer = AjaxJson.Error(ex);
            }
            context.Response.Write(answer);
        }

        private object Invoke(HttpContext context)
        {
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, System.Text.Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            // An empty body means no values, while a body that is not a JSON object throws and is
            // answered as an error.
            JObject values = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);

            WebService service = (WebService)Activator.CreateInstance(ServiceType);
            // The service is attached to the request before it opens or runs.
            service.Attach(context);
            if (Method == null)
            {
                PageHandler.Open(service, AjaxJson.ToHashObject(values));
                return service.Context;
            }

            ParameterInfo[] parameters = Method.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // Names match ignoring case, so {"orderid":5} fills a parameter named orderId.
                JToken token = values.GetValue(parameters[i].Name, StringComparison.OrdinalIgnoreCase);
                // A parameter with a default takes it only when the value is absent; any other
                // case goes through ToValue, even with a null token.
                if (token == null && parameters[i].HasDefaultValue)
                {
                    args[i] = parameters[i].DefaultValue;
                }
                else
                {
                    args[i] = AjaxJson.ToValue(token, parameters[i].ParameterType);
                }
            }
            // A void method gives null, so the answer's result is null.
            return Method.Invoke(service, args);
        }
    }

    internal class ReadOnlySessionAjaxHandler : AjaxHandler, IReadOnlySessionState
    {
    }
}
