using System;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using CommonClient.OAMessage;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Tests.Client;
using Xunit;

namespace Tests.CommonClient
{
	/// <summary>
	/// The send-message page as the work table's menu and a reply open it: the view shipped with
	/// the web application, the page opened on SendMessageService, then the send button.
	/// </summary>
	[Collection("Client UI thread")]
	public class OAMessageTests
	{
		// The receiver passed in is looked up by name; an empty text stops the send; the send posts
		// the receivers with the text and the bill that the message names.
		[Fact]
		public void SendMessagePostsTheReceiversWithTheText()
		{
			string requests = string.Empty;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				string text = path.EndsWith("SendMessageService.ajax") ? "{\"result\":{\"AllGroup\":[{\"id\":0,\"groupname\":\"全部操作员\",\"etypeid\":\"00000\"}],\"CurrentUserName\":\"管理员\",\"ShowClose\":true}}"
					: path.EndsWith("/GetReceiverList") ? "{\"result\":[{\"typeid\":\"0001\",\"usercode\":\"01\",\"fullname\":\"张三\"}]}"
					: path.EndsWith("/GetMemberList") ? "{\"result\":[{\"typeid\":\"0002\",\"usercode\":\"\",\"fullname\":\"李四\"}]}"
					: path.EndsWith("/SendMessage") ? "{\"result\":null}"
					: null;
				return text == null ? null : Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("Common", typeof(SendMessageAction).Assembly);

				Form form = PageManager.ShowModal("Common/OAMessage/SendMessage.gaml",
					new HashObject(new[] { "Receiver", "VchCode", "VchType" }, new object[] { "'张三'", 12, 11 }));
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

				Assert.Equal(1, ((ListBox)form.FindControl("mReceiver")).ItemCount);
				Assert.Equal(1, ((ListBox)form.FindControl("memberList")).ItemCount);

				Button send = (Button)form.FindControl("__button2");
				Exception error = Assert.Throws<Carpa.Common.AbortException>(() => send.DoClick());
				Assert.Equal("请输入消息内容。", error.Message);

				((MemoEdit)form.FindControl("inputEdit")).Text = "请查收";
				send.DoClick();
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				form.DoCancel();
			}

			Assert.Contains("/CommonServer/CommonServer.OAMessage.SendMessageService.ajax/GetMemberList {\"id\":\"0\"}", requests);
			string sent = Array.Find(requests.Split('\n'), line => line.Contains("/SendMessage "));
			Assert.NotNull(sent);
			Assert.Contains("\"fullname\":\"张三\"", sent);
			Assert.Contains("\"content\":\"请查收\"", sent);
			Assert.Contains("\"vchcode\":12", sent);
			Assert.Contains("\"vchtype\":11", sent);
		}
	}
}
