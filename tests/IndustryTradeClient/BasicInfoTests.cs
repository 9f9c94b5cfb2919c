using System;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BasicInfo.Report;
using Tests.Client;
using Xunit;

namespace Tests.IndustryTradeClient
{
	/// <summary>
	/// The warehouse list as the base-information menu opens it: the view shipped with the web
	/// application, the page opened on KtypeListService.
	/// </summary>
	[Collection("Client UI thread")]
	public class BasicInfoTests
	{
		// The warehouse's position column is shown only in versions after 2680.
		[Fact]
		public void WarehouseListShowsThePositionColumnOnlyAfterVersion2680()
		{
			string requests = string.Empty;

			Func<string, string, byte[]> answer = delegate(string path, string body)
			{
				requests += path + " " + body + "\n";
				if (path.EndsWith(".gaml")) return LocalServer.SiteView(path);
				string text = path.EndsWith("/IsDBToPager") ? "{\"result\":false}"
					: path.EndsWith("KtypeListService.ajax") ? "{\"result\":{\"baseInfoCaption\":\"仓  库\",\"treeList\":{\"ChildNodes\":[{\"Text\":\"仓库\",\"Data\":{\"typeid\":\"00000\",\"BaseMode\":\"K\",\"BasicTable\":\"stock\"}}]}}}"
					: "{\"result\":null}";
				return Encoding.UTF8.GetBytes(text);
			};

			int version = VersionSystem.PubVersion2;

			using (LocalServer server = new LocalServer(answer))
			{
				new BootLoaderApplication();
				HtmlPage.Document.DocumentUri = new Uri(server.Url + "Default.gspx");
				PageManager.RegisterPathMap("IndustryTrade", typeof(KtypeListAction).Assembly);
				TagLibrary.Register(new CMControlTagLibrary());

				try
				{
					foreach (int pubVersion in new[] { 2681, 2680 })
					{
						VersionSystem.PubVersion2 = pubVersion;
						Form form = PageManager.ShowPage("IndustryTrade/BasicInfo/Report/KtypeList.gaml",
							new HashObject(new[] { "BaseMode", "IsGroup", "ParTypeId", "BasicTable" }, new object[] { "K", true, "00000", "stock" }));
						Deployment.Current.Dispatcher.Run(TimeSpan.FromSeconds(1));

						Assert.Equal("仓  库", form.Title);
						Assert.Equal("仓库", ((TreeView)form.FindControl("BaseInfoTree")).ChildNodes[0].Text);
						Assert.Equal(pubVersion > 2680, ((DataGrid)form.FindControl("grid")).FindColumn("enposition").IsVisible);
						form.Close();
					}
				}
				finally
				{
					VersionSystem.PubVersion2 = version;
				}
			}

			Assert.Contains("/IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.KtypeListService.ajax {\"BaseMode\":\"K\",\"IsGroup\":true,\"ParTypeId\":\"00000\",\"BasicTable\":\"stock\"}", requests);
		}
	}
}
