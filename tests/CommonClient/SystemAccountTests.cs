using System;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using CommonClient.SystemAccount;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Tests.Client;
using Xunit;

namespace Tests.CommonClient
{
	/// <summary>
	/// The system-account update window as the log-on page opens it when the system account is
	/// missing or old.
	/// </summary>
	[Collection("Client UI thread")]
	public class SystemAccountTests
	{
		// A missing system account is created before the update runs; the window stays open
		// while they run and closes when the update is done.
		[Fact]
		public void MissingSystemAccountIsCreatedThenUpdated()
		{
			string requests = string.Empty;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				string text = path.EndsWith("/HasSystemAccount") ? "{\"result\":false}" : "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");

				UpdateSystemAccountAction action = new UpdateSystemAccountAction();
				action.ExecuteModal();

				action.Form.Close();
				Assert.True(action.Form.IsShown);

				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				Assert.False(action.Form.IsShown);
			}

			Assert.Equal(new[]
			{
				"/CommonClient/SystemAccount/UpdateSystemAccount.gaml",
				"/CommonServer/CommonServer.SystemAccount.UpdateSystemAccountService.ajax",
				"/CommonServer/CommonServer.SystemAccount.CommonSysAccountService.ajax/HasSystemAccount",
				"/CommonServer/CommonServer.SystemAccount.CommonSysAccountService.ajax/CreateSystemAccount",
				"/CommonServer/CommonServer.SystemAccount.CommonSysAccountService.ajax/UpdateSysAccount",
				""
			}, requests.Split('\n'));
		}
	}
}
