using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web;
using Galbenia.Web.Script;
using Galbenia.Logging;
using Galbenia.Web.Handlers;
using Tests.GalreLix;
using Xunit;

namespace Tests.Galbenia
{
	/// <summary>
	/// The log module's item for each request answered, and the print client's setup download
	/// (_FW/UI/Report/SetupDownload.gspx), each run as the pipeline runs them: the handler, its
	/// error noted on the context, then the module's EndRequest.
	/// </summary>
	[Collection("GalreLix site")]
	public class LogModuleTests
	{
		private class Logged : IHttpHandlerFactory, IHttpHandler
		{
			private readonly PageHandlerFactory pages = new PageHandlerFactory();
			private IHttpHandler handler;

			public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
			{
				handler = pages.GetHandler(context, requestType, url, pathTranslated);
				return this;
			}

			public void ProcessRequest(HttpContext context)
			{
				// The page reads Web.config's settings: outside a request, as the test site's requests
				// cannot map a Web.config path; the page has the context itself.
				HttpContext.Current = null;
				try
				{
					handler.ProcessRequest(context);
				}
				catch (Exception ex)
				{
					context.AddError(ex);
					throw;
				}
				finally
				{
					LogModule.EndRequest(context);
				}
			}

			public bool IsReusable { get { return false; } }

			public void ReleaseHandler(IHttpHandler handler) { }
		}

		private static WebLogItem Queued(string url)
		{
			lock (LogQueue.Queue)
			{
				var items = LogQueue.Queue.ToList();
				LogQueue.Queue.Clear();
				return items.OfType<WebLogItem>().Last(item => item.Url == url);
			}
		}

		private class Manager : ILogManager
		{
			public readonly List<string> Urls = new List<string>();

			public void WriteWebLog(HashObject data)
			{
				lock (Urls)
				{
					Urls.Add((string)data["url"]);
					Monitor.PulseAll(Urls);
				}
			}

			public void WriteSqlLog(HashObject data) { }

			public bool WaitFor(string url)
			{
				lock (Urls)
				{
					while (!Urls.Contains(url))
					{
						if (!Monitor.Wait(Urls, 5000)) return false;
					}
					return true;
				}
			}
		}

		private static WebLogItem Item(string url)
		{
			WebLogItem item = new WebLogItem();
			item.Url = url;
			item.IPAddress = "127.0.0.1";
			return item;
		}

		[Fact]
		public void TheWriterPassesOnEveryBatchToTheLogManager()
		{
			Manager manager = new Manager();
			LogWriter.LogManager = manager;
			LogWriter.Start();
			try
			{
				LogQueue.Enqueue(Item("/First.gspx"));
				Assert.True(manager.WaitFor("/First.gspx"));

				// A batch queued after the first one was written.
				LogQueue.Enqueue(Item("/Second.gspx"));
				Assert.True(manager.WaitFor("/Second.gspx"));
			}
			finally
			{
				// The writer is stopped, so the queue is left to the other tests here.
				Thread writer = (Thread)typeof(LogWriter).GetField("writeThread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				writer.Abort();
				writer.Join();
				LogWriter.LogManager = null;
			}
		}

		[Fact]
		public void EachRequestAnsweredIsQueuedWithItsAnswer()
		{
			WebRequest.Run(new Logged(), "/Default.gspx", query: "v=1");

			WebLogItem item = Queued("/Default.gspx");
			Assert.Equal("v=1", item.Params);
			Assert.Equal(200, item.Status);
			Assert.False(item.IsError);
			Assert.Equal("application/json; charset=utf-8", item.ContentType);
			Assert.Equal("test", item.SessionId);
			Assert.Equal("http://localhost:8080", item.Server);
		}

		[Fact]
		public void SetupDownloadServesTheInstallerThatTheFlagNames()
		{
			const string page = "/_FW/UI/Report/SetupDownload.gspx";
			string setup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "setup");
			Directory.CreateDirectory(setup);
			string report = Path.Combine(setup, "任我行终极打印.exe");
			File.WriteAllText(report, "report");
			try
			{
				WebRequest download = WebRequest.Run(new Logged(), page, query: "UseGalbeniaReport=True");
				Assert.Equal("report", download.Text);
				Assert.Equal("attachment; filename=\"GalbeniaReport.exe\";", download.Headers["Content-Disposition"]);
				Assert.Equal(200, Queued(page).Status);

				// Without the flag (or with "true") the print manager's installer is asked for: absent here.
				HttpException missing = Assert.Throws<HttpException>(() => WebRequest.Run(new Logged(), page, query: "UseGalbeniaReport=true"));
				Assert.Equal(404, missing.GetHttpCode());
				Assert.Equal("setup/任我行打印管理器.exe 文件不存在", missing.Message);
				WebLogItem item = Queued(page);
				Assert.Equal(404, item.Status);
				Assert.True(item.IsError);
			}
			finally
			{
				File.Delete(report);
			}
		}
	}
}
