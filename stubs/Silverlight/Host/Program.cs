// Stand-in for the Silverlight plug-in in the browser: the start example. It does the host's part
// and no more: it loads the web application's page (its answer is the server's context), creates the
// application class that the client ships (EvdaLix.App, a BootLoaderApplication), hands it the page's
// address and that context and starts it, then runs the UI thread's queue until the client has loaded
// its configuration (with --main: until it is idle), and prints the plug-ins that the client loaded.
//   SilverlightHost.exe URL [--main]
// URL is the web application's start page, e.g. http://127.0.0.1:8080/Default.gspx. App's DoStartup
// calls InitPlugin, which loads the configuration and runs the sign-in action.
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Threading;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Framework.Plugins;
using Galbenia.Windows.Framework.Models;

namespace SilverlightHost
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			List<string> values = new List<string>(args);

			bool showMain = values.Remove("--main");

			if (values.Count != 1)
			{
				Console.Error.WriteLine("usage: SilverlightHost.exe URL [--main]");

				return 2;
			}

			string context;

			try
			{
				using (WebClient client = new BrowserWebClient())
				{
					context = client.DownloadString(values[0]);
				}
			}
			catch (WebException ex)
			{
				Console.Error.WriteLine("error: the page {0} does not load: {1}", values[0], ex.Message);

				return 1;
			}

			int exitCode = 0;

			BootLoaderApplication app = new EvdaLix.App();

			HtmlPage.Document.DocumentUri = new Uri(values[0]);

			app.Host.InitParams["ServerContext"] = context;

			app.UnhandledException += delegate(object sender, ApplicationUnhandledExceptionEventArgs e)
			{
				Console.Error.WriteLine("error: {0}: {1}", e.ExceptionObject.GetType().FullName, e.ExceptionObject.Message);

				// Without --main the start is done once the configuration is loaded: an error of the sign-in
				// action, which App runs after it, does not fail it.
				if (showMain || BootLoaderApplication.PluginManager == null) exitCode = 1;

				e.Handled = true;

				app.Shutdown();
			};

			app.Start();

			if (showMain == false)
			{
				// Without the main action the client is done once its configuration is loaded.
				DispatcherTimer done = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };

				done.Tick += delegate { if (BootLoaderApplication.PluginManager != null) app.Shutdown(); };

				done.Start();
			}

			Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(30));

			if (exitCode == 0) Report();

			return exitCode;
		}

		private static void Report()
		{
			if (BootLoaderApplication.PluginManager == null)
			{
				Console.WriteLine("no configuration loaded");

				return;
			}

			foreach (Plugin plugin in BootLoaderApplication.PluginManager.Plugins)
			{
				Console.WriteLine("plugin {0} ({1}, assembly {2}, {3:yyyy-MM-dd HH:mm:ss}){4}", plugin.Name, plugin.FileName, plugin.Assembly, plugin.LastModifiedTime, plugin.PluginAssembly != null ? " loaded" : string.Empty);

				foreach (Galbenia.Windows.Framework.Models.Action action in plugin.Actions)
				{
					Console.WriteLine("  action {0} = {1}", action.Name, action.TypeFullName);
				}
			}
		}
	}
}
