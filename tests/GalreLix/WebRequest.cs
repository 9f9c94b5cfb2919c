/*
 * Runs one ASP.NET request in process for tests. Run builds a WebRequest, wraps it in an
 * HttpContext with an in-process session, asks the given handler factory for the handler of the
 * path, processes it and flushes the response. The HttpWorkerRequest overrides answer the
 * runtime's questions about the request and collect the reply into Status, Headers and an
 * in-memory body. SiteRoot is built once per AppDomain, on first use of the type: the page files
 * are copied into a fresh temp folder and the application path is pointed there, so each Run
 * resolves pages against that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web;
using System.Web.SessionState;

namespace Tests.GalreLix
{
	/// <summary>
	/// One request handed to the web application's handlers as the web server hands it to
	/// ASP.NET, with the answer kept in memory. The site is a folder of its own with copies of
	/// the web application's page files (.gspx), so that a test may put files beside them.
	/// </summary>
	internal class WebRequest : HttpWorkerRequest
	{
		/// <summary>
		/// A static initializer, so the copy and the AppDomain path settings are done before Run or
		/// GetFilePathTranslated reads SiteRoot; the value ends with a directory separator.
		/// </summary>
		public static readonly string SiteRoot = CreateSite();

		private readonly string path, pathInfo, query;
		private readonly byte[] body;
		/// <summary>
		/// Everything the runtime sends back accumulates here; FlushResponse and EndOfRequest do
		/// nothing, so the reply never leaves memory.
		/// </summary>
		private readonly MemoryStream output = new MemoryStream();

		/// <summary>
		/// Stays 200 when the runtime never calls SendStatus.
		/// </summary>
		public int Status = 200;
		/// <summary>
		/// Names compare without case, and a header sent twice keeps its last value.
		/// </summary>
		public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		private WebRequest(string path, string pathInfo, string query, string body)
		{
			this.path = path;
			this.pathInfo = pathInfo;
			this.query = query;
			// A null body becomes zero bytes, which makes the request a GET with no Content-Type.
			this.body = Encoding.UTF8.GetBytes(body ?? "");
		}

		/// <summary>
		/// Copies the whole buffer on each read; Text decodes that copy as UTF-8.
		/// </summary>
		public byte[] Body { get { return output.ToArray(); } }

		public string Text { get { return Encoding.UTF8.GetString(Body); } }

		/// <summary>
		/// Runs the handler that the factory gives for the path, as the pipeline does, in the
		/// given session (a new one when none is given).
		/// </summary>
		public static WebRequest Run(IHttpHandlerFactory factory, string path, string pathInfo = "", string query = "", string body = null, SessionStateItemCollection session = null)
		{
			WebRequest request = new WebRequest(path, pathInfo, query, body);
			HttpContext context = new HttpContext(request);
			// Each call builds a new container, but passing the same item collection to several
			// Run calls carries session values from one request to the next.
			SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test",
				session ?? new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, false,
				HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
			// Lets code that reads the static HttpContext.Current see this request; the finally
			// clears it even when the handler throws, and that exception still reaches the caller.
			HttpContext.Current = context;
			try
			{
				// The leading slash is trimmed because Path.Combine would treat "/x/p.gspx" as
				// rooted and drop SiteRoot; trimmed, it becomes SiteRoot followed by "x/p.gspx".
				string file = Path.Combine(SiteRoot, path.TrimStart('/'));
				IHttpHandler handler = factory.GetHandler(context, request.GetHttpVerbName(), path, file);
				handler.ProcessRequest(context);
				// Flushing hands the buffered reply to this object's Send methods, so Status,
				// Headers and Body are filled before Run returns.
				context.Response.Flush();
			}
			finally
			{
				HttpContext.Current = null;
			}
			return request;
		}

		/// <summary>
		/// CallerFilePath fills thisFile with this source file's path at compile time, so the page
		/// files are found relative to the source tree rather than the test binaries.
		/// </summary>
		private static string CreateSite([CallerFilePath] string thisFile = "")
		{
			// tests/GalreLix/WebRequest.cs -> the repository's GalreLix.
			string source = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "GalreLix"));

			// A GUID-named folder keeps each AppDomain's copy apart from those of earlier runs.
			string root = Path.Combine(Path.GetTempPath(), "galrelix-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			foreach (string file in Directory.GetFiles(source, "*.gspx", SearchOption.AllDirectories))
			{
				// Strips the source folder and the separator after it, so source/x/p.gspx is
				// copied to root/x/p.gspx.
				string copy = Path.Combine(root, file.Substring(source.Length + 1));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			// What HttpRuntime.AppDomainAppPath answers: the site's folder.
			AppDomain.CurrentDomain.SetData(".appPath", root);
			// The application's virtual root is the site's root.
			AppDomain.CurrentDomain.SetData(".appVPath", "/");
			return root;
		}

		public override string GetUriPath() { return path + pathInfo; }
		public override string GetQueryString() { return query; }
		public override string GetRawUrl() { return path + pathInfo + (query.Length > 0 ? "?" + query : ""); }
		/// <summary>
		/// The verb depends on the body alone: any non-empty body makes a POST.
		/// </summary>
		public override string GetHttpVerbName() { return body.Length > 0 ? "POST" : "GET"; }
		public override string GetHttpVersion() { return "HTTP/1.0"; }
		public override string GetRemoteAddress() { return "127.0.0.1"; }
		public override int GetRemotePort() { return 40000; }
		public override string GetLocalAddress() { return "127.0.0.1"; }
		public override int GetLocalPort() { return 8080; }
		public override string GetServerName() { return "localhost"; }
		public override string GetFilePath() { return path; }
		public override string GetPathInfo() { return pathInfo; }
		public override string GetFilePathTranslated() { return Path.Combine(SiteRoot, path.TrimStart('/')); }

		public override string GetKnownRequestHeader(int index)
		{
			if (index == HeaderContentLength) return body.Length.ToString();
			// A body is always labelled as UTF-8 JSON; a GET has no content type.
			if (index == HeaderContentType) return body.Length > 0 ? "application/json; charset=utf-8" : null;
			if (index == HeaderHost) return "localhost:8080";
			return null;
		}

		public override byte[] GetPreloadedEntityBody() { return body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }
		public override void SendKnownResponseHeader(int index, string value) { Headers[GetKnownResponseHeaderName(index)] = value; }
		public override void SendUnknownResponseHeader(string name, string value) { Headers[name] = value; }
		public override void SendResponseFromMemory(byte[] data, int length) { output.Write(data, 0, length); }
		public override void SendResponseFromFile(string filename, long offset, long length)
		{
			byte[] data = File.ReadAllBytes(filename);
			// A negative length means the rest of the file: a 10-byte file sent from offset 4 with
			// length -1 writes 6 bytes.
			output.Write(data, (int)offset, length < 0 ? data.Length - (int)offset : (int)length);
		}
		/// <summary>
		/// Only sends by file name are handled; a send by handle throws.
		/// </summary>
		public override void SendResponseFromFile(IntPtr handle, long offset, long length) { throw new NotSupportedException(); }
		public override void FlushResponse(bool finalFlush) { }
		public override void EndOfRequest() { }
	}
}
