using System;
using System.Text;
using System.Windows.Browser;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using MainFaceClient.SystemInfo;
using Tests.Client;
using Xunit;

namespace Tests.MainFaceClient
{
	/// <summary>
	/// The sign-in page opened from its view on LogOnService: a sign-in goes to the service only
	/// with an account chosen.
	/// </summary>
	[Collection("Client UI thread")]
	public class LogOnTests
	{
		[Fact]
		public void SignInReachesLogOnServiceOnlyWithAnAccountChosen()
		{
			string requests = string.Empty;
			string pushService = null;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				// The account's database is looked up in the database: that call ends the sign-in here.
				if (path.EndsWith("/GetDBNameFromAccountName")) return null;
				string text = path.EndsWith("LogOnService.ajax") ? "{\"result\":{\"serverid\":\"\",\"OnlineVerify\":false,\"servicePath\":\"" + pushService + "\"}}"
					: path.EndsWith("/ShowSysAccProgress") || path.EndsWith("/CheckCustomImageExists") ? "{\"result\":false}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				pushService = server.Url + "PushService.svc";
				new BootLoaderApplication();
				TagLibrary.Register(new CMControlTagLibrary());
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");

				LogOnAction action = new LogOnAction();
				PageManager.Navigate(action.Form);
				LogOnForm form = action.Form;
				TextEdit user = (TextEdit)form.FindControl("edtUser");
				DropDownEdit account = (DropDownEdit)form.FindControl("edtAccount");
				CMImageButton login = (CMImageButton)form.FindControl("btnLoginImage");

				Assert.Contains("MainFaceClient/SystemInfo/LogOn.gaml", requests);

				user.Text = "会计主管";
				((PasswordEdit)form.FindControl("edtPassword")).Value = "123";
				((CMDateEdit)form.FindControl("edtLoginDate")).Text = "2026-12-13";

				// No account chosen: the sign-in button stays off and nothing goes to the service.
				Assert.False(login.IsEnabled);
				login.DoClick();
				Assert.DoesNotContain("GetDBNameFromAccountName", requests);

				account.Text = "演示账套";
				Assert.True(login.IsEnabled);
				Assert.ThrowsAny<Exception>(() => login.DoClick());
				Assert.Contains("LogOnService.ajax/GetDBNameFromAccountName {\"accountName\":\"演示账套\"}", requests);
			}
		}
	}
}
