/*
 * Runs requests through the same AjaxHandlerFactory and PageHandlerFactory that Web.config maps,
 * on the shared test site, and reads back the status, text, headers or body. An ajax address names
 * a folder and the service's full type name, with the web method as an extra path segment. The
 * JSON body supplies parameters by name, and the answer comes back under result or error.message.
 * Page tests create files under the site root and read them back through the download pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Handlers;
using Galbenia.Web.Script;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.GalreLix
{
	/// <summary>
	/// The web application's jobs through the handlers that Web.config maps: ".ajax" creates the
	/// service named by the address and calls its web method, ".gspx" runs a page (the sign-in
	/// page, a download, the client's configuration).
	/// </summary>
	[Collection("GalreLix site")]
	public class WebApplicationTests
	{
		/// <summary>
		/// Both factories are created once and shared by every test in the class.
		/// </summary>
		private static readonly AjaxHandlerFactory Ajax = new AjaxHandlerFactory();
		private static readonly PageHandlerFactory Pages = new PageHandlerFactory();

		private static JObject Json(WebRequest request)
		{
			return JObject.Parse(request.Text);
		}

		[Fact]
		public void AjaxOpensTheServiceNamedByTheAddressAndCallsItsWebMethod()
		{
			// The page opens: PageParams from the body, Initialize, its Context answered.
			WebRequest open = WebRequest.Run(Ajax, "/MainFaceServer/MainFaceServer.SystemInfo.LogOnService.ajax", body: "{\"a\":1}");
			// Opening a service with no method named answers its context under result.
			JObject context = (JObject)Json(open)["result"];
			Assert.Equal(235, (int)context["BtnSpacer"]);
			Assert.Equal("http://localhost:8080/PushService.svc", (string)context["servicePath"]);

			// A web method gets its parameters by name.
			WebRequest call = WebRequest.Run(Ajax, "/MainFaceServer/MainFaceServer.MainService.ajax", "/CheckCurrentUser",
				body: "{\"etypeid\":\"00001\",\"dbName\":\"CM\"}");
			Assert.Equal(200, call.Status);
			// A method's return value is wrapped as result.
			Assert.Equal("{\"result\":false}", call.Text);
		}

		[Fact]
		public void AjaxAnswersFailuresAsJsonErrors()
		{
			WebRequest noMethod = WebRequest.Run(Ajax, "/MainFaceServer/MainFaceServer.MainService.ajax", "/NoSuchMethod", body: "{}");
			Assert.Equal(404, noMethod.Status);
			Assert.Contains("NoSuchMethod", (string)Json(noMethod)["error"]["message"]);

			// Only a PageService may be created by name.
			WebRequest notService = WebRequest.Run(Ajax, "/ServerCommonLibrary/ServerCommonLibrary.Common.AppUtils.ajax", "/GetVersionString");
			// AppUtils is not a PageService, so it is refused with 404, the same as an unknown
			// method.
			Assert.Equal(404, notService.Status);

			// The service's own exception reaches the client with its message (no account opened).
			WebRequest failed = WebRequest.Run(Ajax, "/MainFaceServer/MainFaceServer.SystemInfo.LogOnService.ajax", "/IsFirstLogon", body: "{}");
			Assert.Equal("没有登录，连接账套失败。", (string)Json(failed)["error"]["message"]);
		}

		/// <summary>
		/// The test's address names this class as the runtime does: the outer class, a plus sign,
		/// then ParamsService.
		/// </summary>
		public class ParamsService : PageService
		{
			[WebMethod]
			public string Echo(IHashObject data, IList rows, List<int> ids, DateTime date, int count = 7)
			{
				IHashObject inner = (IHashObject)data["inner"];
				// Joins one value from each parameter with |, so a single string shows every
				// conversion.
				return string.Join("|", inner.GetValue<string>("name"), ((IHashObject)rows[0])["x"], ids[1], date.ToString("yyyy-MM-dd"), count);
			}
		}

		[Fact]
		public void AjaxTurnsJsonParametersIntoTheMethodsTypes()
		{
			WebRequest call = WebRequest.Run(Ajax, "/Tests/Tests.GalreLix.WebApplicationTests+ParamsService.ajax", "/Echo",
				body: "{\"data\":{\"inner\":{\"Name\":\"n\"}},\"rows\":[{\"x\":5}],\"ids\":[1,2],\"date\":\"2026-01-02T00:00:00\"}");
			// The JSON object became an IHashObject whose lookup ignores case (Name is read as
			// name). The array of objects became an IList of IHashObject, the number array a
			// List<int>, and the text a DateTime. The missing count took its default, 7.
			Assert.Equal("n|5|2|2026-01-02|7", (string)Json(call)["result"]);
		}

		[Fact]
		public void DownloadPageServesTheFileNamedInItsAddress()
		{
			string file = Path.Combine(WebRequest.SiteRoot, "serial no.txt");
			File.WriteAllText(file, "SN0001\r\nSN0002");

			WebRequest download = WebRequest.Run(Pages, "/DownloadSerialNumber.gspx", query: "url=" + HttpUtility.UrlEncode(file));
			Assert.Equal("SN0001\r\nSN0002", download.Text);
			Assert.Equal("attachment; filename=\"no.txt\";", download.Headers["Content-Disposition"]);

			File.Delete(file);
			// Once the file is gone, the request throws with the page's message.
			Exception missing = Assert.ThrowsAny<Exception>(() => WebRequest.Run(Pages, "/DownloadSerialNumber.gspx", query: "url=" + HttpUtility.UrlEncode(file)));
			Assert.Equal("附件可能已经被删除，无法下载。", missing.Message);
		}

		[Fact]
		public void DefaultPageHandsTheClientItsStartContext()
		{
			JObject context = Json(WebRequest.Run(Pages, "/Default.gspx"));
			Assert.True(context["__ConfigsVersionTag"].Type == JTokenType.Integer);
			// Without InitialCatalog, UserName and LogonDate in the query, IsClientRun is false;
			// with them it is true.
			Assert.False((bool)context["IsClientRun"]);
			Assert.False((bool)context["hasLogin"]);

			context = Json(WebRequest.Run(Pages, "/Default.gspx", query: "InitialCatalog=CM&UserName=a&LogonDate=2026-01-02"));
			Assert.True((bool)context["IsClientRun"]);
		}

		private static Dictionary<string, string> Unzip(byte[] zip)
		{
			var entries = new Dictionary<string, string>();
			using (ZipInputStream stream = new ZipInputStream(new MemoryStream(zip)))
			{
				// Each reader is left undisposed, because disposing it would close the zip stream
				// before the next entry; its ReadToEnd stops at the end of the current entry.
				for (ZipEntry entry = stream.GetNextEntry(); entry != null; entry = stream.GetNextEntry())
					entries[entry.Name] = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
			}
			return entries;
		}

		[Fact]
		public void XapDownloadServesTheClientConfigurationAndPlugins()
		{
			string clientBin = Path.Combine(WebRequest.SiteRoot, "ClientBin");
			Directory.CreateDirectory(Path.Combine(clientBin, "MainFaceClient"));
			File.WriteAllText(Path.Combine(clientBin, "Client.config"), "<Client DesktopAction=\"Main\" />");
			File.WriteAllText(Path.Combine(clientBin, "MainFaceClient.config"), "<Plugin />");
			File.WriteAllText(Path.Combine(clientBin, "MainFaceClient", "MainFaceClient.dll"), "assembly");

			var config = Unzip(WebRequest.Run(Pages, "/_FW/UI/XapDownload.gspx", query: "Kind=Config&v=1").Body);
			// Kind=Config gives the two .config files in ClientBin and not the dll in the
			// plug-in's folder.
			Assert.Equal(2, config.Count);
			Assert.Equal("<Client DesktopAction=\"Main\" />", config["Client.config"]);
			Assert.Equal("<Plugin />", config["MainFaceClient.config"]);

			// Kind=Plugin with a Name zips the files in that plug-in's folder.
			var plugin = Unzip(WebRequest.Run(Pages, "/_FW/UI/XapDownload.gspx", query: "Kind=Plugin&Name=MainFaceClient&v=1").Body);
			Assert.Equal("assembly", plugin["MainFaceClient.dll"]);

			string text = WebRequest.Run(Pages, "/_FW/UI/XapDownload.gspx", query: "Kind=Plugin&Name=MainFaceClient&Type=Text").Text;
			// Type=Text returns the same zip as Base64 text.
			Assert.Equal("assembly", Unzip(Convert.FromBase64String(text))["MainFaceClient.dll"]);

			// A name that leaves ClientBin is no plug-in.
			HttpException outside = Assert.Throws<HttpException>(() => WebRequest.Run(Pages, "/_FW/UI/XapDownload.gspx", query: "Kind=Plugin&Name=..%2FClientBin"));
			// The name decodes to ../ClientBin, which is outside the folder, and is answered with
			// 404.
			Assert.Equal(404, outside.GetHttpCode());
		}
	}
}
