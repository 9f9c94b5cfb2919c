using System;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonClient.BaseTypeInfo;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using Tests.Client;
using Xunit;

namespace Tests.CommonClient
{
	/// <summary>
	/// The query box as a menu opens a report through MenuFunc.LoadDynamicCondReport, on
	/// QueryConditionBoxService with its view.
	/// </summary>
	[Collection("Client UI thread")]
	public class CommonBoxTests
	{
		// On the first query a group the server marks for instant query settles the box as it
		// loads, without the user: the menu's page opens at once.
		[Fact]
		public void InstantQueryOpensThePageAtOnce()
		{
			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				string text = path.EndsWith("/GetReportGroupSet") ? "{\"result\":{\"instantquery\":true,\"id\":-1}}"
					: path.EndsWith("/LoadQueryParam") ? "{\"result\":[]}"
					: path.EndsWith("QueryConditionBoxService.ajax") ? "{\"result\":{\"CanSaveQuery\":false}}"
					: path.EndsWith("KtypeInfoService.ajax") ? "{\"result\":{}}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("Common", typeof(KtypeInfoAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				MenuFunc.LoadDynamicCondReport("仓库列表", true, "Common/BaseTypeInfo/KtypeInfo.gaml",
					new HashObject(new[] { "cMode", "parId", "copyId" }, new object[] { OperationMode.Add, "00000", "00000" }), new FunParams());

				Form page = PageManager.ActiveMDIForm;
				Assert.IsType<KtypeInfoForm>(page);
				Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));
				page.Close(true);
			}
		}
	}
}
