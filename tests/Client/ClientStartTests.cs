using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Framework;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests.Client
{
	/// <summary>
	/// The client's start as the host runs it: BootLoaderApplication gets the server's context,
	/// InitPlugin downloads the configuration zip and loads its products and plug-ins; the
	/// server's jobs are driven through the .ajax proxy. One collection: the UI thread is shared.
	/// </summary>
	[Collection("Client UI thread")]
	public class ClientStartTests
	{
		private static byte[] Zip(params string[] nameAndContent)
		{
			MemoryStream memory = new MemoryStream();

			using (ZipOutputStream zip = new ZipOutputStream(memory))
			{
				for (int i = 0; i < nameAndContent.Length; i += 2)
				{
					zip.PutNextEntry(new ZipEntry(nameAndContent[i]) { DateTime = new DateTime(2026, 1, 2, 3, 4, 5) });

					byte[] data = Encoding.UTF8.GetBytes(nameAndContent[i + 1]);

					zip.Write(data, 0, data.Length);
				}
			}

			return memory.ToArray();
		}

		/// <summary>
		/// Starts a BootLoaderApplication against the server as the host does and runs the UI
		/// thread until it is idle; returns the error that reached the application, if any.
		/// </summary>
		private static Exception StartClient(string url)
		{
			Exception error = null;

			BootLoaderApplication app = new BootLoaderApplication();

			HtmlPage.Document.DocumentUri = new Uri(url + "Default.gspx");

			app.Host.InitParams["ServerContext"] = "{\"__ConfigsVersionTag\":7,\"__FileDividePluginName\":false}";

			app.UnhandledException += delegate(object sender, ApplicationUnhandledExceptionEventArgs e)
			{
				error = e.ExceptionObject;

				e.Handled = true;
			};

			app.Startup += delegate { app.InitPlugin(); };

			app.Start();

			Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

			return error;
		}

		[Fact]
		public void InitPluginLoadsTheServedConfigurationZip()
		{
			byte[] zip = Zip(
				"Client.config", "<Client DesktopAction=\"Desktop\" LoginAction=\"LogOn\" />",
				"Galbenia.Windows.config", "<Plugin Name=\"Galbenia.Windows\"><Action Name=\"Desktop\" Type=\"Galbenia.Windows.Controls.Form\"><AttachAction Name=\"LogOn\" /></Action></Plugin>",
				"Plugins/MainFaceClient.config", "<Plugin Name=\"MainFaceClient\"><Action Name=\"LogOn\" Type=\"MainFaceClient.SystemInfo.LogOnAction\" /></Plugin>");

			string requested = null;

			using (LocalServer server = new LocalServer(delegate(string path, string body) { requested = path; return zip; }))
			{
				Assert.Null(StartClient(server.Url));
			}

			// The server's version tag goes into the address, so a new configuration bypasses caches.
			Assert.Equal("/_FW/UI/XapDownload.gspx?Kind=Config&v=7", requested);

			var plugins = BootLoaderApplication.PluginManager.Plugins;

			Assert.Equal(new[] { "Galbenia.Windows", "MainFaceClient" }, new[] { plugins[0].Name, plugins[1].Name });

			// The plug-in that describes the shell's own assembly is never downloaded; the other waits.
			Assert.Same(typeof(BootLoaderApplication).Assembly, plugins[0].PluginAssembly);

			Assert.Null(plugins[1].PluginAssembly);

			// Zip times count in two-second steps.
			Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 4), plugins[1].LastModifiedTime);

			// The desktop's attached action lies in a plug-in that still has to be downloaded.
			var desktop = BootLoaderApplication.PluginManager.GetAction("Desktop");

			Assert.Equal(new[] { plugins[1] }, desktop.NeedDownloadAttachActionPlugins);

			// An action that no plug-in names is refused with InvalidOperationException, which
			// the pages read as "page not found".
			Assert.Throws<InvalidOperationException>(() => ActionManager.ExecuteAction("NoSuchPage"));
		}

		[Fact]
		public void ConfigurationWithoutDesktopActionOrServerIsReported()
		{
			byte[] zip = Zip("Client.config", "<Client LoginAction=\"LogOn\" />");

			using (LocalServer server = new LocalServer(delegate { return zip; }))
			{
				Exception error = StartClient(server.Url);

				Assert.Contains("DesktopAction", error.Message);
			}

			using (LocalServer server = new LocalServer(delegate { return null; }))
			{
				Exception error = StartClient(server.Url);

				Assert.Contains("下载配置失败", error.Message);
			}
		}

		[Fact]
		public void ServerAsyncJobRunsThroughTheAjaxProxy()
		{
			string requests = string.Empty;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";

				string result = path.EndsWith("/ExecuteJob") ? "{\"result\":12}"
					: path.EndsWith("/GetJobProgressMessages") ? "{\"result\":[{\"MessageKind\":0,\"Value\":4},{\"MessageKind\":1,\"Value\":3},{\"MessageKind\":4,\"Value\":\"完成\"}]}"
					: "{\"result\":null}";

				return Encoding.UTF8.GetBytes(result);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();

				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");

				ServerAsyncJob job = new ServerAsyncJob("Recalc", new HashObject(new[] { "year" }, new object[] { 2026 }));

				job.ShowCloseButton = false;

				job.CloseDelay = 10;

				object result = null;

				Deployment.Current.Dispatcher.BeginInvoke(delegate { job.Execute(delegate(object value) { result = value; }); });

				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				Assert.Equal("完成", result);
			}

			string[] lines = requests.Split('\n');

			Assert.Equal("/Galbenia.Web.Framework/Galbenia.Web.Framework.UI.AsyncJobService.ajax/ExecuteJob {\"jobName\":\"Recalc\",\"jobParams\":{\"year\":2026}}", lines[0]);

			Assert.Equal(".ajax/GetJobProgressMessages {\"jobToken\":12}", lines[1].Substring(lines[1].IndexOf(".ajax")));

			Assert.Equal(".ajax/RemoveJob {\"jobToken\":12}", lines[2].Substring(lines[2].IndexOf(".ajax")));
		}

		[Fact]
		public void ServerAsyncJobReportsTheServersError()
		{
			using (LocalServer server = new LocalServer(delegate { return Encoding.UTF8.GetBytes("{\"error\":{\"message\":\"没有作业 Recalc\",\"type\":\"System.ArgumentException\"}}"); }))
			{
				new BootLoaderApplication();

				HtmlPage.Document.DocumentUri = new Uri(server.Url);

				ServerAsyncJob job = new ServerAsyncJob("Recalc", null);

				Exception error = null;

				job.FailedCallback = delegate(Exception ex) { error = ex; };

				Deployment.Current.Dispatcher.BeginInvoke(delegate { job.Execute(); });

				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				Assert.Equal("没有作业 Recalc", error.Message);
			}
		}

		[Fact]
		public void ServerAsyncJobWithoutFailureCallbackReportsToTheApplication()
		{
			using (LocalServer server = new LocalServer(delegate { return Encoding.UTF8.GetBytes("{\"error\":{\"message\":\"没有作业 Recalc\",\"type\":\"System.ArgumentException\"}}"); }))
			{
				BootLoaderApplication app = new BootLoaderApplication();

				HtmlPage.Document.DocumentUri = new Uri(server.Url);

				Exception error = null;

				app.UnhandledException += delegate(object sender, ApplicationUnhandledExceptionEventArgs e)
				{
					error = e.ExceptionObject;

					e.Handled = true;
				};

				// The close button is shown (the default), but no popup opens when the start fails.
				ServerAsyncJob job = new ServerAsyncJob("Recalc", null);

				Deployment.Current.Dispatcher.BeginInvoke(delegate { job.Execute(); });

				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				Assert.Equal("没有作业 Recalc", error.Message);
			}
		}
	}
}
